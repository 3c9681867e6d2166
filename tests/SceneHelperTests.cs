/*
 * Checks small scene helpers in isolation: a target spawn in the gaze scene, the example move
 * script, the cursor-image setter, and the object kept across scene loads with its vibration-slot
 * reset. Scenes are started, or built in code through Engine.RegisterScene, and then stepped with
 * short waits.
 */
using UnityEngine;
using Xunit;

public class SceneHelperTests
{
    [Fact]
    public void TargetsMadeInAStartAreStartedBeforeTheirFirstUpdate()
    {
        Game.Start("GazeTestScene");
        Game.Wait(0.1f);
        Assert.NotNull(GameObject.Find("Target(Clone)"));
        // Any logged exception fails the test even though a target was found, such as one from a
        // target updated before its own start ran.
        Assert.DoesNotContain(UnityEngine.Debug.Lines, l => l.Contains("Exception"));
    }

    [Fact]
    public void ArrowKeysMoveTheExampleObject()
    {
        Game.Start("TitleScene");
        var mover = new GameObject("Mover", typeof(BayatGames.SaveGameFree.Examples.ExampleMoveObject));
        // The short wait lets the new component run its first frame before the keys. Each arrow
        // press then moves it one unit, giving (2, -1, 0).
        Game.Run("wait 0.02", "key RightArrow", "key RightArrow", "key DownArrow");
        Assert.Equal(new Vector3(2, -1, 0), mover.transform.position);
    }

    [Fact]
    public void CursorImageIsScaledToATwentiethOfTheScreenWidth()
    {
        foreach (var size in new[] { 128, 32 })
        {
            Game.Start("TitleScene");
            var setCursor = Game.Find<SetCursor>("ScriptObject");
            Engine.SetField(setCursor, "cursorImage", new Texture2D(size, size));
            Game.Wait(0.05f);
            // A larger and a smaller source both come out at 64 by 64, so the image is scaled up
            // as well as down, with the hotspot at its centre.
            Assert.Equal((64, 64), (Cursor.texture.width, Cursor.texture.height));
            Assert.Equal(new Vector2(32, 32), Cursor.hotspot);
        }
    }

    [Fact]
    public void OneCopyIsKeptAcrossSceneLoadsAndTheResetFlagRefillsTheVibrationSlots()
    {
        Game.Start("TitleScene");
        Engine.RegisterScene("HelperScene", () =>
        {
            var creator = new GameObject("Creator", typeof(CreateDontDestroyObject));
            Engine.SetField(creator.GetComponent<CreateDontDestroyObject>(), "dontDestroyObject",
                Engine.MakePrefab(new GameObject("DontDestroyObject", typeof(DontDestroy_object))));
            new GameObject("Checker", typeof(DontDestroy_Checker)).GetComponent<DontDestroy_Checker>().Name_Holder =
                Engine.MakePrefab(new GameObject("Name_Holder", typeof(DontDestroy_object)));
        });
        // Loads go HelperScene, TitleScene, HelperScene, so the second HelperScene load would
        // leave a second copy if the kept one were not detected.
        for (int load = 0; load < 3; load++)
        {
            Engine.LoadScene(load == 1 ? "TitleScene" : "HelperScene");
            Game.Wait(0.05f);
        }
        foreach (var name in new[] { "DontDestroyObject(Clone)", "Name_Holder(Clone)" })
        {
            // Renaming the one found copy and then finding no other with the old name proves
            // exactly one exists.
            GameObject.Find(name).name = "the kept copy";
            Assert.Null(GameObject.Find(name));
        }

        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, DontDestroy_object.Use_VibeMan);
        // With the flag set, one short wait must refill slots 0 to 5, set the counter to 6 and
        // clear the flag.
        DontDestroy_object.Game_Counter = 2;
        DontDestroy_object.Reset_Use_VIbeMan = true;
        Game.Wait(0.02f);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, DontDestroy_object.Use_VibeMan);
        Assert.Equal((6, false), (DontDestroy_object.Game_Counter, DontDestroy_object.Reset_Use_VIbeMan));
    }
}
