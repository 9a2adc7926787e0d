/*
 * Builds the level's grid of GridPart objects as children of this UI object. A grid is either
 * blank, sized by row and column, or loaded from a JSON SaveLevel in Resources. It is then
 * centred, scaled in diagonal by diagonal, and handed to GameController.SetGrid. ClearParent
 * empties GameController's line and active list and destroys the old cells before each build. The
 * class also writes layouts and solution paths as JSON under the project's Resources folder, reads
 * solution paths back for hints, and links Teleport cells to each other and Key cells to a Lock.
 * LoadLevel records the last played level in PlayerPrefs.
 */
using Core;
using Game.Scripts.GridTypes;
using System.Collections.Generic;
using UnityEngine;
using Utilites;

namespace Game.Scripts.Core
{
    public class GridBuilder : SingletonSelfCreator<GridBuilder>
    {
        public static GridBuilder instance;

        /// <summary>
        /// Prefab for every cell in BuildGrid, and the fallback for unknown types in LoadGrid.
        /// </summary>
        public GameObject gridPartForBuild;
        public GameObject gridPartCasual;
        public GameObject gridPartTwoTimes;
        public GameObject gridPartTeleport;
        public GameObject gridPartSideLine;
        public GameObject gridPartLock;
        public GameObject gridPartKey;
        public GameObject gridPartUpDown;
        public GameObject gridPartLeftRight;

        public GridPart[,] grid;

        /// <summary>
        /// Sizes only BuildGrid; LoadGrid takes its size from the level data.
        /// </summary>
        [Range(1, 14)] public int column = 3;
        [Range(1, 10)] public int row = 3;

        /// <summary>
        /// Gap between cells in BuildGrid and in SetGridCenter. LoadGrid places cells without it.
        /// </summary>
        private float _spaceBetweenGrid = 10f;

        public int ThemeColorId;
        public GameObject LinePath;
        public GameObject Tutorial;

        /// <summary>
        /// Also names the solution file, Passing_{currentLevel}, used by hints.
        /// </summary>
        public int currentLevel; // current level in complete mode
        public int currentLevelToSave; // current level for complete mode

        public int saveLevelNumber; // number to save level

        protected override string prefabPath
        {
            get { return $"Prefabs/Grid"; }
        }


        private void Awake()
        {
            if (instance != null)
            {

                Debug.LogError("Error");
                return;
            }

            instance = this;
        }

        /// <summary>
        /// Fills the grid row by row. Each cell starts at scale zero so VisualBuild can grow it.
        /// Column maps to x and row to y using the prefab width on both axes. Example: width 100
        /// and gap 10 put cell (row 1, column 2) at (220, 110).
        /// </summary>
        public void BuildGrid()
        {
            ClearParent();

            grid = new GridPart[row, column];

            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    var gridPart = Instantiate(gridPartForBuild, Vector3.zero, Quaternion.identity);

                    gridPart.transform.localScale = Vector3.zero;

                    gridPart.transform.SetParent(gameObject.transform, false);
                    (gridPart.transform as RectTransform).anchoredPosition =
                        new Vector2(j * gridPartForBuild.GetComponent<RectTransform>().sizeDelta.x + j * _spaceBetweenGrid,
                            i * gridPartForBuild.GetComponent<RectTransform>().sizeDelta.x + i * _spaceBetweenGrid);
                    grid[i, j] = gridPart.GetComponent<GridPart>();
                    grid[i, j].row = i;
                    grid[i, j].column = j;

                    gridPart.name = "Row " + i + " Column " + j;

                }
            }

            SetGridCenter();
            VisualBuild();
            GameController.instance.SetGrid(grid);

        }

        /// <summary>
        /// Array size comes from the last saved entry plus one in each axis, so the entries are
        /// expected row by row and ending at the largest cell. Example: a 3x4 level ends with (2,3)
        /// and yields GridPart[3,4]. Hidden cells are still created but set inactive, so SetGrid
        /// leaves them out.
        /// </summary>
        public void LoadGrid(SaveLevel lvl)
        {
            ClearParent();

            // Each saved array (allState, allRow, allColumn, isActive, startPos, endPos,
            // sideLineNumber) holds one entry per cell at the same index.
            grid = new GridPart[lvl.allRow[lvl.allRow.Length - 1] + 1, lvl.allColumn[lvl.allColumn.Length - 1] + 1];

            var flatIndex = 0;


            // The foreach only counts iterations. A multidimensional array is enumerated
            // row-major, so flatIndex walks the saved entries one per cell.
            foreach (var part in grid)
            {
                GameObject gridPart;

                switch (lvl.allState[flatIndex])
                {
                    case PartType.Casual:
                        gridPart = Instantiate(gridPartCasual, Vector3.zero, Quaternion.identity);
                        break;
                    case PartType.Teleport:
                        gridPart = Instantiate(gridPartTeleport, Vector3.zero, Quaternion.identity);
                        break;
                    case PartType.TwoTimes:
                        gridPart = Instantiate(gridPartTwoTimes, Vector3.zero, Quaternion.identity);
                        break;
                    case PartType.SideLine:
                        gridPart = Instantiate(gridPartSideLine, Vector3.zero, Quaternion.identity);
                        break;
                    case PartType.LockPart:
                        gridPart = Instantiate(gridPartLock, Vector3.zero, Quaternion.identity);
                        break;
                    case PartType.KeyPart:
                        gridPart = Instantiate(gridPartKey, Vector3.zero, Quaternion.identity);
                        break;


                    case PartType.LeftRight:
                        gridPart = Instantiate(gridPartLeftRight, Vector3.zero, Quaternion.identity);
                        break;

                    case PartType.UpDown:
                        gridPart = Instantiate(gridPartUpDown, Vector3.zero, Quaternion.identity);
                        break;
                    default:
                        gridPart = Instantiate(gridPartForBuild, Vector3.zero, Quaternion.identity);
                        break;
                }

                gridPart.transform.SetParent(gameObject.transform, false);



                gridPart.transform.localScale = Vector3.zero;


                (gridPart.transform as RectTransform).anchoredPosition =
                    new Vector2(lvl.allColumn[flatIndex] * gridPart.GetComponent<RectTransform>().sizeDelta.x,
                        lvl.allRow[flatIndex] * gridPart.GetComponent<RectTransform>().sizeDelta.x);
                grid[lvl.allRow[flatIndex], lvl.allColumn[flatIndex]] = gridPart.GetComponent<GridPart>();
                grid[lvl.allRow[flatIndex], lvl.allColumn[flatIndex]].row = lvl.allRow[flatIndex];
                grid[lvl.allRow[flatIndex], lvl.allColumn[flatIndex]].column = lvl.allColumn[flatIndex];
                grid[lvl.allRow[flatIndex], lvl.allColumn[flatIndex]].gameObject.SetActive(lvl.isActive[flatIndex]);
                grid[lvl.allRow[flatIndex], lvl.allColumn[flatIndex]].currentType = lvl.allState[flatIndex];
                grid[lvl.allRow[flatIndex], lvl.allColumn[flatIndex]].startPos = lvl.startPos[flatIndex];
                grid[lvl.allRow[flatIndex], lvl.allColumn[flatIndex]].endPos = lvl.endPos[flatIndex];
                grid[lvl.allRow[flatIndex], lvl.allColumn[flatIndex]].sideLineNumber = lvl.sideLineNumber[flatIndex];

                gridPart.name = "Row " + lvl.allRow[flatIndex] + " Column " + lvl.allColumn[flatIndex];
                flatIndex++;
            }

            SetGridCenter();

            VisualBuild();

            GameController.instance.SetGrid(grid);
        }

        /// <summary>
        /// Build Part Animation and grid
        /// </summary>
        private void VisualBuild()
        {
            List<GridPart> list = new List<GridPart>();

            foreach (GridPart c in grid)
            {
                list.Add(c);
            }

            // Starting from (0,0), the delay grows by 0.1 each time row+column changes from the
            // previous cell. With cells grouped by that sum, (0,1) and (1,0) both get 0.1 and
            // (1,1) gets 0.2.
            list.Sort(new GridPartDiagonalComparer());

            var t = 0f;

            var currentOrder = 0;

            foreach (var c in list)
            {
                if (currentOrder != c.row + c.column)
                {
                    t += 0.1f;
                }

                c.VisualScale(t);

                currentOrder = c.row + c.column;
            }
        }

        /// <summary>
        /// Must run before any SetGrid, since SetGrid only appends. Unity's Destroy takes effect at
        /// the end of the frame, so the old children still exist while the new ones are added.
        /// </summary>
        public void ClearParent()
        {
            GameController.instance.line.Clear();
            GameController.instance.allActiveGridPart.Clear();

            foreach (Transform child in gameObject.transform)
            {
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Re-sends the current grid; without a ClearParent first, each visible cell is added to
        /// allActiveGridPart again.
        /// </summary>
        public void SetGrid()
        {
            GameController.instance.SetGrid(grid);
        }

        /// <summary>
        /// Shifts the container back by half the grid's span. Example: width 100 and gap 10 give a
        /// step of 110. Three columns give x = -(2*110)/2 + 10 = -100. Four columns give -(3*110)/2
        /// + 25 - 12.5 = -152.5.
        /// </summary>
        private void SetGridCenter()
        {
            var localRect = gameObject.transform as RectTransform;
            var notX = 0f;
            var notY = 0f;
            var localScale = gridPartCasual.GetComponent<RectTransform>().sizeDelta.x + _spaceBetweenGrid;

            if (grid.GetLength(1) % 2 != 0)
            {
                notX = -(grid.GetLength(1) - 1) * localScale / 2 + 10;
            }
            else
            {
                notX = -(grid.GetLength(1) - 1) * localScale / 2 + gridPartCasual.GetComponent<RectTransform>().sizeDelta.x / 4 -
                       gridPartCasual.GetComponent<RectTransform>().sizeDelta.x / 8;
            }

            if (grid.GetLength(0) % 2 != 0)
            {
                notY = -(grid.GetLength(0) - 1) * localScale / 2 + 10;
            }
            else
            {
                notY = -(grid.GetLength(0) - 1) * localScale / 2 + gridPartCasual.GetComponent<RectTransform>().sizeDelta.x / 4 -
                       gridPartCasual.GetComponent<RectTransform>().sizeDelta.x / 8;
            }

            localRect.anchoredPosition = new Vector2(notX, notY);
        }

        /// <summary>
        /// Always selects theme index 0, which every colour lookup indexes with.
        /// </summary>
        private void SetColorID()
        {
            ThemeColorId = 0;
        }

        /// <summary>
        /// Writes into the project's Assets/Resources/Levels folder, under the name that LoadLevel
        /// loads through Resources.Load("Levels/Level_n").
        /// </summary>
        public void SaveLevel()
        {
            var save = new SaveLevel();

            save.SetAllPart(grid);

            string json = JsonUtility.ToJson(save);

            System.IO.File.WriteAllText(Application.dataPath + $"/Resources/Levels/Level_{saveLevelNumber}.json", json);
        }

        /// <summary>
        /// levelToPlay 0 replays currentLevel; any other value becomes currentLevel. The tutorial
        /// flag is broadcast before the reset to level 1, so a wrapped level 1 does not get it. If
        /// the asset is missing, Resources.Load gives null and reading ta.text throws.
        /// </summary>
        public void LoadLevel(int levelToSave, int levelToPlay = 0, bool loadEditor = false)
        {
            if (levelToPlay == 0)
                levelToPlay = currentLevel;
            else
                currentLevel = levelToPlay;

            currentLevelToSave = levelToSave;

            EventsController.Broadcast(EventsType.Tutorial, currentLevel == 1);

            if (currentLevel == 102)
            {
                currentLevel = 1;
                levelToPlay = currentLevel;
            }

            SetColorID();

            LevelCompleteVisual.instance.RemoveAllParts();

            string makePath = $"Levels/Level_{levelToPlay}";

            PlayerPrefs.SetString(Constant.lastPlayedLevel, makePath);
            PlayerPrefs.SetInt(Constant.lastPlayedLevel, levelToSave);

            TextAsset ta = (Resources.Load(makePath) as TextAsset);

            string json = ta.text;
            var lvl = JsonUtility.FromJson<SaveLevel>(json);

            LoadGrid(lvl);

            // Runs after LoadGrid, so it overrides the position set by SetGridCenter.
            LoadLastLevel(currentLevel == 101);
        }



        private void LoadLastLevel(bool lastLevel)
        {
            if (lastLevel)
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-400f, -50);
            }
        }

        /// <summary>
        /// Loads from a difficulty/pack subfolder and records only the path string; currentLevel
        /// and the saved level number are left unchanged.
        /// </summary>
        public void LoadLevel(string difficultyPath, string levelPath, string levelNumber, string color)
        {
            string makePath = "Levels/" + difficultyPath + "/" + levelPath + $"/Level_{levelNumber}";

            PlayerPrefs.SetString(Constant.lastPlayedLevel, makePath);

            TextAsset ta = (Resources.Load(makePath) as TextAsset);

            string json = ta.text;
            var lvl = JsonUtility.FromJson<SaveLevel>(json);

            LoadGrid(lvl);
        }

        /// <summary>
        /// Save Level Pass
        /// </summary>
        public void SavePassingLevel()
        {
            print(currentLevel + " SavePassingLevel");

            // A TwoTimes cell visited twice yields two entries. The file written is the one
            // LoadPassingLevel reads for the same currentLevel.
            var list = GameController.instance.line;

            int[] row = new int[list.Count];
            int[] column = new int[list.Count];

            for (var i = 0; i < list.Count; i++)
            {
                row[i] = list[i].row;
                column[i] = list[i].column;
            }

            var save = new SavePassing();

            save.SetPart(row, column);

            var json = JsonUtility.ToJson(save);

            System.IO.File.WriteAllText(Application.dataPath + $"/Resources/Passing/Passing_{currentLevel}.json", json);
        }

        public void LoadPassingLevel()
        {
            // Reads the hint count with a default of 3 when the key is missing; this method does
            // not change it.
            if (PlayerPrefs.GetInt(Constant.hints, 3) > 0)
            {
                var ta = (Resources.Load($"Passing/Passing_{currentLevel}") as TextAsset);
                var json = ta.text;

                var lvl = JsonUtility.FromJson<SavePassing>(json);

                GameController.instance.LightCompletePass(lvl.row, lvl.column);
            }
        }




        /// <summary>
        /// Takes the first other Teleport cell found row by row, so with more than two Teleports
        /// the earliest one wins.
        /// </summary>
        public void FindOtherTeleportPart(GridPartTeleport currentPart)
        {
            foreach (var item in grid)
            {
                if (item.currentType == PartType.Teleport && item != currentPart)
                {
                    currentPart.teleportGridPart = item;
                    return;
                }
            }
        }

        /// <summary>
        /// Every Key is linked to the first LockPart found row by row.
        /// </summary>
        public void FindOtherKeyPart(GridPartKey currentPart)
        {
            foreach (var item in grid)
            {
                if (item.currentType == PartType.LockPart)
                {
                    currentPart.lockPart = item as GridPartLock;
                    return;
                }
            }
        }
    }
}
