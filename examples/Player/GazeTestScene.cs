// GazeTestScene as the engine's scene file would build it: the gaze test, the following test and
// the aptitude run ("Both"), chosen by PlayMode.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>Offset of the camera that films the PDF copies (layer 11).</summary>
        const float PDF_CAMERA_X = 100f;

        /// <summary>The gaze-mouse helper's object, kept across scenes by Exe_Awake.</summary>
        public static GameObject GazeMousePrefab() => Prefab(Obj("GazeMouse", null, typeof(Exe_Awake)));

        /// <summary>
        /// Builds a target template: a mesh object scaled evenly, with a child canvas that holds a
        /// hidden CoverImage. With gazeParts it also gets a hidden gaze image, two TurnTargetMarker
        /// images, OnThisObject with a disappear effect template, and the Destroy clip's events.
        /// The result-screen targets are built without these parts.
        /// </summary>
        static GameObject Target(string name, float scale, bool gazeParts)
        {
            var target = Obj(name, null, typeof(MeshRenderer), typeof(Collider), typeof(Animator));
            target.transform.localScale = new Vector3(scale, scale, scale);
            var canvas = Obj("Canvas", target.transform, typeof(RectTransform), typeof(Canvas));
            Image("CoverImage", canvas.transform).enabled = false;
            if (gazeParts)
            {
                Image("GazeImage", canvas.transform).enabled = false;
                Add<TurnTargetMarker>(Image("TargetMarker", canvas.transform).gameObject);
                Add<TurnTargetMarker>(Image("TargetMarker_2", canvas.transform).gameObject);
                var onThis = Add<OnThisObject>(target);
                Set(onThis, "DisappearEffectObject", Prefab(Obj("DisappearEffect", null, typeof(ParticleSystem), typeof(ParticleAutoDestroy))));
                // The "Destroy" clip's events
                target.Get<Animator>().AddClipEvents("Destroy", "Count", "DestroythisObject");
            }
            // Only the template is returned, so the built object is not left in the scene.
            return Prefab(target);
        }

        /// <summary>
        /// Builds the whole scene in one pass: cameras, sounds, canvases, one object carrying the
        /// scripts, then each script's fields. Program registers it under the name GazeTestScene.
        /// </summary>
        public static void GazeTest()
        {
            // The main camera sits ten units in front of the origin with a narrow field of view.
            var camera = Obj("Main Camera", null, typeof(Camera)).Get<Camera>();
            camera.transform.position = new Vector3(0, 0, -10);
            camera.fieldOfView = 20f;
            var pdfCamera = Obj("PDFCamera", null, typeof(Camera)).Get<Camera>();
            // Both copy cameras look at x = PDF_CAMERA_X, 100 units to the side, so what they film
            // stays out of the main view.
            pdfCamera.transform.position = new Vector3(PDF_CAMERA_X, 0, -10);
            var heatMapCamera = Obj("HeatMapCamera", null, typeof(Camera)).Get<Camera>();
            heatMapCamera.transform.position = new Vector3(PDF_CAMERA_X, 0, -10);
            // Cameras render in ascending depth, so this one draws before any camera of higher
            // depth.
            heatMapCamera.depth = -2;
            // Kept inactive; ShortCutKey receives it further down.
            var resultCamera = Inactive(Obj("ResultCamera", null, typeof(Camera)));

            // Only selectSE is kept in a variable. CorrectSEObject sits at the root, not under
            // SoundObjects.
            var sounds = Obj("SoundObjects").transform;
            var selectSE = Sound("SelectSEObject", sounds);
            Sound("FoundSEObject", sounds);
            Sound("RunAwaySEObject", sounds);
            Sound("DigSEObject", sounds);
            Sound("CorrectSEObject");
            var bgm = Obj("BGMObject", null, typeof(AudioSource), typeof(BGMController));
            Set(bgm.Get<BGMController>(), "resultBGM", new AudioClip());

            // Only CautionCanvas and Canvas start enabled. The others have their Canvas component
            // off, but their objects stay active.
            var caution = Canvas("CautionCanvas").gameObject;
            var consent = Canvas("ConsentFormCanvas", false);
            var main = Canvas("Canvas");
            var param = Canvas("ParamCanvas", false);
            var trace = Canvas("GazeTraceCanvas", false);
            var gazeCanvas = Canvas("GazeCanvas", false);
            var radarFollowing = Canvas("RadarChartCanvas_Following", false);
            var stageFollowing = Canvas("ResultStageCanvas_Following", false);
            var paramFollowing = Canvas("ParamCanvas_Following", false);
            var heatMap = Canvas("HeatMapCanvas", false);
            var heatMapFollowing = Canvas("HeatMapCanvas_Following", false);
            var through = Canvas("ThroughTestCanvas", false);
            var error = Canvas("ErrorCanvas", false);

            // Most scripts share ScriptObject, and that object is also handed to others as
            // CreateObject.
            var script = Obj("ScriptObject");
            var statics = Add<StaticVariableField_For_GazeTest>(script);
            var createTarget = Add<CreateTarget>(script);
            var gameStart = Add<GameStartScript>(script);
            // CountDownSE gets its own object because it plays through the AudioSource on its own
            // object.
            var countSE = Add<CountDownSE>(Obj("CountDownSE", null, typeof(AudioSource)));
            var calculation = Add<Calculation>(script);
            var createGraph = Add<CreateGraph>(script);
            var pdf = Add<PDFCreate>(script);
            var gazeView = Add<GazeView>(script);
            var assign = Add<AssignParamState>(script);
            var assignFollow = Add<AssignParamState_GazeFollow>(script);
            var totalScore = Add<TotalScore>(script);
            Add<OutputResult>(script);
            var shortCut = Add<ShortCutKey>(script);
            var menu = Add<MenuBtn>(script);
            var graphBtn = Add<GraphBtn>(script);
            var followCreate = Add<GazeFollowingObjectCreate>(script);

            // 開始前
            Set(gameStart, "startText", Text("StartText", main.transform));
            Set(gameStart, "gazeMouse", GazeMousePrefab());
            Set(gameStart, "CreateObject", script);
            Set(gameStart, "cautionCanvas", caution);
            Set(gameStart, "consentFormCanvas", consent);
            Set(gameStart, "selectSE", selectSE);
            Set(gameStart, "countSE", countSE);
            Set(countSE, "countSE", new AudioClip());
            Set(countSE, "startSE", new AudioClip());
            // The agree buttons sit side by side at x -100 and 100 on the consent canvas, which
            // starts hidden.
            Button("AgreeBtn", consent.transform, -100, -200, gameStart.ClickedAgreeBtn);
            Button("NonAgreeBtn", consent.transform, 100, -200, gameStart.ClickedNonAgreeBtn);

            // ターゲット
            createTarget.MainCamera = camera;
            // Two sizes of target, 2.5 and 4 units, each in a gaze version and a result version.
            Set(createTarget, "targetObject", Target("Target", 2.5f, true));
            Set(createTarget, "bigTargetObject", Target("BigTarget", 4f, true));
            Set(createTarget, "resultTargetObject", Target("ResultTarget", 2.5f, false));
            Set(createTarget, "resultBigTargetObject", Target("ResultBigTarget", 4f, false));
            // Field names are put together from strings, for example "flower" gives flowerTexture
            // and coverTexture_flower. The two lists differ in case because each name has to match
            // its field exactly.
            foreach (var design in new[] { "default", "naruto", "flower", "shiba" })
                Set(createTarget, design + "Texture", Texture());
            foreach (var design in new[] { "Circle", "Naruto", "flower", "shiba" })
                Set(createTarget, "coverTexture_" + design, Sprite());
            // A square as tall as the screen on the main canvas. GazeFollowingObjectCreate is
            // given the same object further down.
            var stageParent = UI("GazeFollowingStage", main.transform, 0, 0, Screen.height, Screen.height);
            Set(createTarget, "GazeFollowingStageParentObject_obj", stageParent);
            Set(createTarget, "GazeFollowingStageResultParentObject_obj", stageFollowing.gameObject);
            Set(createTarget, "GazeFollowingStage_obj", Prefab(UI("GazeFollowingStageImage", null, 0, 0, Screen.height, Screen.height, typeof(Image))));
            Set(createTarget, "GazeFollowingStageLeaf_obj", Prefab(UI("GazeFollowingStageLeafImage", null, 0, 0, 100, 100, typeof(Image))));
            // A bar 10 pixels wide and half the screen tall.
            Set(createTarget, "gazeFollowTraceImage_obj", Prefab(UI("GazeFollowTraceImage", null, 0, 0, 10, Screen.height / 2f, typeof(Image))));
            // CreateTarget receives both the heat-map camera's transform and the camera itself.
            Set(createTarget, "pdfforHeatMapCamera_obj", heatMapCamera.transform);
            Set(createTarget, "pdfforHeatMapCamera", heatMapCamera);

            // 追視
            Set(followCreate, "parentObject_obj", stageParent);
            // The follow object is built at the root and its fields are set before it becomes a
            // template, so the template carries them.
            var mouse = UI("GazeFollowObject", null, 0, 0, 80, 80, typeof(Image), typeof(Animator), typeof(GazeFollowObject_States));
            mouse.Get<Animator>().AddClipEvents("GazeFollowObjectDestroy", "DestroyThisObject");
            // The anim field points at the object's own Animator.
            Set(mouse.Get<GazeFollowObject_States>(), "anim", mouse.Get<Animator>());
            Set(mouse.Get<GazeFollowObject_States>(), "ExclamationMark_obj", Prefab(UI("ExclamationMark", null, 0, 0, 30, 30, typeof(Image))));
            Set(mouse.Get<GazeFollowObject_States>(), "soilSmokeParticle_obj", Prefab(Obj("SoilSmoke", null, typeof(ParticleSystem))));
            Set(followCreate, "gazeFollowingObject_obj", Prefab(mouse));

            // 計算と結果
            var mainRect = (RectTransform)main.transform;
            // Field-name and value pairs for Calculation, assigned by the loop below. Several
            // names differ only in case and take different types: MainCanvas gets the
            // RectTransform and mainCanvas the Canvas. pdfforHeatMapCamera gets the camera's
            // GameObject here, while other scripts get the Camera. Building the list also creates
            // the images, texts and templates it names.
            var c = new (string, object)[]
            {
                ("MainCanvas", mainRect), ("GazeTraceCanvas", trace), ("MainCamera", camera),
                ("EmptyObject", LinePrefab("GazeLine")), ("RegressionLineObject", LinePrefab("RegressionLine")),
                ("paramImage", Inactive(Image("ParamImage", main.transform).gameObject)),
                ("chartImage", Inactive(Image("ChartImage", main.transform).gameObject)),
                ("shortCut_txt", Inactive(Text("ShortCutText", main.transform).gameObject)),
                ("BGMObject", bgm), ("startPosObject", Prefab(Obj("StartPos"))), ("goalPosObject", Prefab(Obj("GoalPos"))),
                ("CreateObject", script), ("GazeCentroidObject", Prefab(UI("GazeCentroid", null, 0, 0, 20, 20, typeof(Image)))),
                ("GazeCentroidDirectionObject", LinePrefab("GazeCentroidDirection")),
                ("StabilityObject", Prefab(UI("Stability", null, 0, 0, 20, 20, typeof(Image)))),
                ("BackgroundImageObject", Inactive(Image("BackgroundImage", main.transform).gameObject)),
                ("pdfCreate", pdf), ("debugText", Text("DebugText", main.transform)),
                ("assignParamState_GazeFollow", assignFollow), ("gazeFollowLocusCamera", pdfCamera),
                ("gazeFollowCanvas", (RectTransform)stageFollowing.transform),
                ("gazeFollowLocusImage_obj", Prefab(UI("GazeFollowLocusImage", null, 0, 0, 10, 100, typeof(Image)))),
                ("numOfGazeFollowLocusImage_obj", Prefab(UI("NumOfGazeFollowLocus", null, 0, 0, 30, 30, typeof(TextMeshProUGUI)))),
                ("numOfGazeFollowLocusImage_parentObj", radarFollowing.gameObject), ("radarChartCanvas_Following", radarFollowing),
                ("fadeImage_image", Image("FadeImage", main.transform, 0, 0, Screen.width, Screen.height)),
                ("finishText_tmtxt", TMP("FinishText", main.transform)), ("finishSE_aSource", Sound("FinishSEObject")),
                ("createTarget", createTarget), ("cautionCanvas", caution), ("gazeFollowingObjectCreate", followCreate),
                ("gameStartScript", gameStart), ("mainCanvas", main), ("ModeNameText", TMP("ModeNameText", param.transform, 0, 300)),
                ("pdfforHeatMapCamera", heatMapCamera.gameObject), ("throughTestCanvas", through),
                ("staticVariableField_For_GazeTest", statics), ("errorCanvas", error),
            };
            // Assigned in list order, so a repeated name would keep its last value.
            foreach (var (field, value) in c) Set(calculation, field, value);
            // FadeImage was created on the main canvas by the list above. Making it fully
            // transparent stops the full-screen image from covering the view at start.
            main.transform.Find("FadeImage").GetComponent<Image>().color = new Color(0, 0, 0, 0);

            // CreateGraph draws each radar chart around its LineRenderer's position, so one chart
            // sits on the param canvas and the other on the following radar canvas.
            Set(createGraph, "radarChartLine", Obj("RadarChart", param.transform, typeof(LineRenderer)).Get<LineRenderer>());
            Set(createGraph, "radarChartLine_Following", Obj("RadarChart_Following", radarFollowing.transform, typeof(LineRenderer)).Get<LineRenderer>());
            Set(createGraph, "graphLineObject", LinePrefab("GraphLine"));
            Set(createGraph, "dotObject", Prefab(Obj("GraphDot")));
            // The graph lines and dots are instantiated under this root object.
            Set(createGraph, "graphParent", Obj("Graph").transform);

            pdf.paramCam = pdfCamera;
            pdf.heatMapCam = heatMapCamera;
            // The PDF script gets the param canvas and the trace canvas as its debugCanvas array.
            Set(pdf, "debugCanvas", new[] { param, trace });

            gazeView.HeatMapCanvas_Gaze = heatMap.gameObject;
            gazeView.HeatMapCanvas_GazeFollow = heatMapFollowing.gameObject;
            // Full-screen line images, one under each heat-map canvas, which start inactive.
            gazeView.line_canvas = Inactive(UI("LineCanvas", heatMap.transform, 0, 0, Screen.width, Screen.height, typeof(Image)));
            gazeView.lineCanvasGazeFollow = Inactive(UI("LineCanvas_Following", heatMapFollowing.transform, 0, 0, Screen.width, Screen.height, typeof(Image)));
            // An 8 by 8 texture.
            gazeView.pointTexture = Texture(8);
            Set(gazeView, "createTarget", createTarget);
            Set(gazeView, "pdfforHeatMapCamera", heatMapCamera);
            Set(gazeView, "pDFCreate", pdf);

            var p = param.transform;
            // Five rows 50 pixels apart, at y = 200, 150, 100, 50 and 0, each with a slider at x
            // -300 and its text at x -100.
            Set(assign, "paramSlider", Enumerable.Range(0, 5).Select(i => Slider("ParamSlider" + i, p, -300, 200 - i * 50)).ToArray());
            Set(assign, "paramText", Enumerable.Range(0, 5).Select(i => TMP("ParamText" + i, p, -100, 200 - i * 50)).ToArray());
            Set(assign, "orderOfGazeParent", UI("OrderOfGaze", p, 200, 0, 400, 300));
            // The small (60) and big (100) gaze-order tiles each get a child Text before becoming
            // templates. Their origin objects stay in the scene, inactive, at the same sizes.
            var tile = UI("OrderOfGazeTile", null, 0, 0, 60, 60, typeof(Image));
            Text("Text", tile.transform);
            Set(assign, "orderOfGazeObject", Prefab(tile));
            var bigTile = UI("BigOrderOfGazeTile", null, 0, 0, 100, 100, typeof(Image));
            Text("Text", bigTile.transform);
            Set(assign, "bigOrderOfGazeObject", Prefab(bigTile));
            Set(assign, "originOrderOfGazeObject", Inactive(UI("OriginOrderOfGaze", p, 0, 0, 60, 60)));
            Set(assign, "bigOriginOrderOfGazeObject", Inactive(UI("BigOriginOrderOfGaze", p, 0, 0, 100, 100)));
            Set(assign, "parent_OrderOfGazeObject", p.gameObject);
            Set(assign, "RegressionLineImage", Image("RegressionLineImage", p, 250, -130).gameObject);
            Set(assign, "paramCanvas", param.gameObject);
            Set(assign, "pdfCamera", pdfCamera);
            Set(assign, "pDFCreate", pdf);
            var pf = paramFollowing.transform;
            // The following test's param canvas uses the same layout with two rows, at y 200 and
            // 150.
            Set(assignFollow, "paramSlider", Enumerable.Range(0, 2).Select(i => Slider("ParamSlider" + i, pf, -300, 200 - i * 50)).ToArray());
            Set(assignFollow, "paramText", Enumerable.Range(0, 2).Select(i => TMP("ParamText" + i, pf, -100, 200 - i * 50)).ToArray());
            Set(assignFollow, "scoreText", TMP("ScoreText", pf, 0, -200));
            Set(assignFollow, "paramCanvas", paramFollowing.gameObject);
            Set(assignFollow, "pdfCamera", pdfCamera);
            Set(assignFollow, "pDFCreate", pdf);

            // Score texts 1 and 2 sit on the gaze param canvas, and text 3 sits on the following
            // param canvas.
            Set(totalScore, "TM_scoreText_1", TMP("ScoreText_1", p, 0, 260));
            Set(totalScore, "TM_scoreText_2", TMP("ScoreText_2", p, 0, 230));
            Set(totalScore, "TM_scoreText_3", TMP("ScoreText_3", pf, 0, 260));
            Set(totalScore, "gageChargeSE", Sound("GageChargeSEObject"));
            var time = TMP("TimeText", p, 200, 260);
            // TotalTime is added to the time text's own object and pointed at that text.
            Set(Add<TotalTime>(time.gameObject), "TM_thisText", time);

            // Field-name and value pairs for ShortCutKey. Here MainCanvas gets the Canvas, not the
            // RectTransform that Calculation gets.
            var s = new (string, object)[]
            {
                ("MainCanvas", main), ("ParamCanvas", param), ("GazeTraceCanvas", trace), ("GazeCanvas", gazeCanvas),
                ("radarChartCanvas_Following", radarFollowing), ("resultStageCanvas_Following", stageFollowing),
                ("ParamCanvas_Following", paramFollowing), ("HeatMapCanvas", heatMapFollowing), ("ThroughTestCanvas", through),
                ("ResultCamera", resultCamera), ("selectSEObject", selectSE),
            };
            foreach (var (field, value) in s) Set(shortCut, field, value);
            Set(menu, "selectSE", selectSE);
            // Menu buttons along the bottom of the main canvas at x -200, 0 and 200.
            Button("RestartBtn", main.transform, -200, -320, menu.ClickedRestartBtn);
            Button("BackBtn", main.transform, 0, -320, menu.ClickedBackBtn);
            Button("ForceQuitBtn", main.transform, 200, -320, menu.ClickedForceQuitBtn);

            Set(graphBtn, "selectSEObject", selectSE);
            var left = Button("LeftBtn", gazeCanvas.transform, -300, -300, graphBtn.ClickedLeftBtn);
            var right = Button("RightBtn", gazeCanvas.transform, 300, -300, graphBtn.ClickedRightBtn);
            // The button and btnImage arrays share one order: index 0 is left, index 1 is right.
            Set(graphBtn, "button", new[] { left, right });
            Set(graphBtn, "btnImage", new[] { left.gameObject.Get<Image>(), right.gameObject.Get<Image>() });
            var graphTitle = Text("GraphTitle", gazeCanvas.transform, 0, 300);
            // The title starts at Linearity because CreateGraph shows graph 0, linearity, at
            // first.
            graphTitle.text = "Linearity";
            Set(graphBtn, "graphTitle_txt", graphTitle);
            Set(graphBtn, "lineImage", Image("LineImage", gazeCanvas.transform));
            // The graph selector buttons sit in a row at y 250 on the gaze canvas.
            Button("LinearityBtn", gazeCanvas.transform, -200, 250, graphBtn.ClickedLinearityBtn);
            Button("StabilityBtn", gazeCanvas.transform, 0, 250, graphBtn.ClickedStabilityBtn);
            Button("AccuratyBtn", gazeCanvas.transform, 200, 250, graphBtn.ClickedAccuratyBtn);
            Button("LineToggle", gazeCanvas.transform, 400, 250, graphBtn.ClickedLineToggle);
            // The following test's two selectors sit on its radar chart canvas.
            Button("LinearityBtn_GazeFollow", radarFollowing.transform, -200, 250, graphBtn.ClickedLinearityBtn_GazeFollow);
            Button("AccuracyBtn_GazeFollow", radarFollowing.transform, 0, 250, graphBtn.ClickedAccuracyBtn_GazeFollow);
        }
    }
}
