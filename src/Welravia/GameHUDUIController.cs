/*
 * HUD controller subclass that adds no behaviour beyond its generated base.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welravia
{
    public class GameHUDUIController : GameHUDUIControllerBase
    {
        public GameHUDUIController() : base()
        {
        }
    }
}
