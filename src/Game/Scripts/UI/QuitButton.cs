/*
 * Exposes Application.Quit for a UI event. The call has no effect inside the editor.
 */
using UnityEngine;
namespace Game.Scripts.UI
{
    public class QuitButton : MonoBehaviour
    {
        public void Quit()
        {
            Application.Quit();
        }
    }
}
