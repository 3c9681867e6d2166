// WordPadScene as the engine's scene file would build it: the kana word pad.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the word pad scene: sounds, five canvases, the word panel template, and the
        /// Manager that the countdown is given.
        /// </summary>
        public static void WordPad()
        {
            Obj("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
            var sounds = Obj("SoundObjects").transform;
            Sound("SelectSEObject", sounds);
            // VoiceSESet receives the AudioSource on its own object and 46 clips named voice0 to
            // voice45, so list index i holds the clip named voice followed by i.
            var voice = Obj("VoiceSEObject", sounds, typeof(AudioSource), typeof(VoiceSESet));
            Set(voice.Get<VoiceSESet>(), "this_AudioSource", voice.Get<AudioSource>());
            Set(voice.Get<VoiceSESet>(), "voice_List", Enumerable.Range(0, 46).Select(i => new AudioClip { name = "voice" + i }).ToList());
            // The BGM object is built outside SoundObjects and handed to Manager below.
            var bgm = Obj("BGMObject", null, typeof(AudioSource), typeof(BGMController));
            Set(bgm.Get<BGMController>(), "resultBGM", new AudioClip());

            // Only the caution canvas's GameObject is kept, and it goes to CountDownScript.
            var caution = Canvas("CautionCanvas").gameObject;
            var pad = Canvas("Canvas");
            var result = Canvas("ResultCanvas", false);
            var testResult = Canvas("TestResultCanvas", false);
            var error = Canvas("ErrorCanvas", false);

            // The panel is built with no parent and wired to its own GazeCircle and Text children
            // before Prefab makes it the wordPanel template.
            var panel = UI("WordPanel", null, 0, 0, 80, 80, typeof(Image), typeof(Button), typeof(Animator), typeof(WordPanelController));
            Set(panel.Get<WordPanelController>(), "gazeCircle", Image("GazeCircle", panel.transform, 0, 0, 80, 80));
            Set(panel.Get<WordPanelController>(), "thisWordText", TMP("Text", panel.transform));

            var manager = Add<Manager>(Obj("ScriptObject"));
            // Canvas, Text, Answer_Text and Cover are assigned directly on Manager, and the rest
            // through Set with a name string; Text takes the GameObject, while Answer_Text takes
            // the TMP component.
            manager.Canvas = pad.gameObject;
            manager.Text = TMP("InputText", pad.transform, 0, 250).gameObject;
            manager.Answer_Text = TMP("AnswerText", pad.transform, 0, 300);
            manager.Cover = Image("Cover", pad.transform).gameObject;
            Set(manager, "wordPanel", Prefab(panel));
            Set(manager, "gazeMouse", GazeMousePrefab());
            Set(manager, "setText", Text("SetText", pad.transform, -500, 300));
            Set(manager, "BGM", bgm.Get<BGMController>());
            Set(manager, "CorrectSE", Sound("CorrectSEObject"));
            Set(manager, "resultCanvas", result.gameObject);
            Set(manager, "inputWordsText_InputWords", Prefab(UI("InputWordsText", null, 0, 0, 40, 30, typeof(TextMeshProUGUI))));
            Set(manager, "inputWordsText_Time", Prefab(UI("InputTimeText", null, 0, 0, 40, 30, typeof(TextMeshProUGUI))));
            Set(manager, "clearTime_txt", TMP("ClearTimeText", result.transform, 0, 300));
            Set(manager, "inputWordsAndTimesBackground_obj", Prefab(UI("InputWordsAndTimesBackground", null, 0, 0, 600, 60, typeof(Image))));
            Set(manager, "inputWordsAndTimesBackground_forLoopOver6_obj", Prefab(UI("InputWordsAndTimesBackground_forLoopOver6", null, 0, 0, 440, 60, typeof(Image))));
            Set(manager, "testResultCanvas", testResult);
            Set(manager, "testResultText", TMP("TestResultText", testResult.transform));
            Set(manager, "testResultTimeText", TMP("TestResultTimeText", testResult.transform, 0, -100));
            Set(manager, "errorCanvas", error);
            var back = Add<BackToTitleBtn>(Obj("BackToTitle"));
            Set(back, "selectSE", GameObject.Find("SoundObjects/SelectSEObject").GetComponent<AudioSource>());
            Button("BackToTitleBtn", result.transform, 0, -300, back.Clicked);

            var countDown = Add<CountDownScript>(Obj("CountDown"));
            // CountDownScript receives both the StartText object and its Text component, plus the
            // caution canvas and the Manager.
            var startText = UI("StartText", pad.transform, 0, 0, 200, 100, typeof(Text));
            Set(countDown, "parentStartText", startText);
            Set(countDown, "startText", startText.Get<Text>());
            Set(countDown, "cautionCanvas", caution);
            Set(countDown, "manager", manager);
            // CountDownSE sits on its own object with an AudioSource and two fresh clips, and the
            // countdown script holds it as countSE.
            var countSE = Add<CountDownSE>(Obj("CountDownSE", null, typeof(AudioSource)));
            Set(countSE, "countSE", new AudioClip());
            Set(countSE, "startSE", new AudioClip());
            Set(countDown, "countSE", countSE);
        }
    }
}
