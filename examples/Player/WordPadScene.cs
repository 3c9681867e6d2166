// WordPadScene as the engine's scene file would build it: the kana word pad.
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        public static void WordPad()
        {
        }
    }
}
