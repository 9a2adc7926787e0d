using System.IO;
using System.Linq;
using System.Threading;
using Example;
using Game.Scripts.Core;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts on the example's scene, as the README's start command does, and drives it
    /// with the same commands.
    /// </summary>
    public abstract class SceneTest
    {
        protected readonly StringWriter Output = new StringWriter();
        protected readonly Host Player;

        /// <summary>
        /// Task.Delay's timers complete on pool threads; the runner holds the pool's few threads,
        /// one of them pacing frames.
        /// </summary>
        static SceneTest()
        {
            ThreadPool.SetMinThreads(16, 16);
        }

        protected SceneTest()
        {
            Scene.Build();
            Engine.Frame();
            Player = new Host(Output);
        }

        protected void Run(params string[] commands)
        {
            foreach (var command in commands) Player.Run(command);
        }

        protected static T Get<T>(string name)
        {
            return Host.Find(name).GetComponent<T>();
        }

        protected static bool Active(string name)
        {
            return Host.Find(name).activeInHierarchy;
        }

        protected static string Line()
        {
            return string.Join(" ", GameController.instance.line.Select(part => part.row + "," + part.column));
        }

        /// <summary>A level as a level button opens it: the grid shown, then the level loaded.</summary>
        protected void Play(int level)
        {
            Engine.Install();
            MenuController.instance.ActivateGrid();
            GridBuilder.instance.LoadLevel(level, level);
            Run("wait 0.8", "press");
        }

        /// <summary>The pointer enters each cell in turn, "row,column" apart by spaces.</summary>
        protected void Draw(string cells)
        {
            foreach (var cell in cells.Split(' '))
            {
                var rc = cell.Split(',');
                Run($"enter Row {rc[0]} Column {rc[1]}");
            }
        }

        protected void OpenPopup(int art)
        {
            Run("click Start", "wait 0.8", "click MapArt" + art, "wait 0.8");
        }
    }
}
