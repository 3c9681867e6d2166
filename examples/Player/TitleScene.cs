// TitleScene as the engine's scene file would build it (build index 0).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        public static void Title()
        {
            // The camera stands 10 units back on the z axis.
            Obj("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
            // One select sound object is made under SoundObjects and handed to the button, option
            // and ranking scripts below, so all three share the same object.
            var selectSE = Sound("SelectSEObject", Obj("SoundObjects").transform);
            var script = Obj("ScriptObject");
            Add<TitleManager>(script);
            // SetCursor sits on ScriptObject with the other title scripts and receives two
            // textures of different sizes, 128 and 32, as cursorImage and originCursorImage.
            var cursor = Add<SetCursor>(script);
            Set(cursor, "cursorImage", Texture(128));
            Set(cursor, "originCursorImage", Texture(32));

            // The option, ranking and score-graph canvases are passed false, unlike this title
            // canvas, and references to all four go to the button scripts below.
            var title = Canvas("Canvas");
            var option = Canvas("OptionCanvas", false);
            var ranking = Canvas("RankingCanvas", false);
            var scoreGraph = Canvas("ScoreGraphCanvas", false);

            // 名前と年齢
            var nameField = UI("NameInputField", title.transform, 0, 200, 300, 40, typeof(TMP_InputField)).Get<TMP_InputField>();
            // InputPlayerName sits on the input field's own object and receives that same field as
            // inputfield.
            var inputName = Add<InputPlayerName>(nameField.gameObject);
            Set(inputName, "inputfield", nameField);
            // The lambda drops the new text, so ChangedInputField is called with no argument on
            // every edit, not only when editing ends.
            nameField.onValueChanged.AddListener(_ => inputName.ChangedInputField());
            // The age field repeats the name field's pattern, 50 units lower.
            var ageField = UI("AgeInputField", title.transform, 0, 150, 300, 40, typeof(TMP_InputField)).Get<TMP_InputField>();
            var inputAge = Add<InputPlayerAge>(ageField.gameObject);
            Set(inputAge, "inputfield", ageField);
            ageField.onValueChanged.AddListener(_ => inputAge.ChangedInputField());

            // The three button scripts are added before any button because the Button calls below
            // bind method groups on these instances.
            var buttons = Add<TitleBtnManager>(script);
            var ranks = Add<RankingBtn>(script);
            var options = Add<OptionBtn>(script);
            // The four test buttons form a row at y = 50, with x from -300 to 300 in steps of 200;
            // option, ranking and score-graph sit at y = -50, and quit alone at y = -150.
            Button("GazeTestBtn", title.transform, -300, 50, buttons.ClickedGazeTestBtn);
            Button("GazeFollowingTestBtn", title.transform, -100, 50, buttons.ClickedGazeFollowingTestBtn);
            // The combined test button is kept because TitleBtnManager also receives it, its Image
            // and its child TMP_Text.
            var experiment = Button("BothGazeAndFollowingTestBtn", title.transform, 100, 50, buttons.ClickedBothGazeAndFollowingTestBtn);
            Button("WordInputBtn", title.transform, 300, 50, buttons.ClickedWordInputBtn);
            // OptionBtn handles both the option and quit buttons, and RankingBtn handles both the
            // ranking and score-graph buttons.
            Button("OptionBtn", title.transform, -200, -50, options.ClickedOptionBtn);
            Button("RankingBtn", title.transform, 0, -50, ranks.ClickedRankingBtn);
            Button("ScoreGraphBtn", title.transform, 200, -50, ranks.ClickedScoreGraphBtn);
            Button("QuitBtn", title.transform, 0, -150, options.ClickedQuitBtn);
            // As with the input fields, the toggle's listener ignores the new value;
            // TitleBtnManager receives the toggle itself.
            var toggle = UI("DisabilitiesToggle", title.transform, 0, -250, 40, 40, typeof(Toggle)).Get<Toggle>();
            toggle.onValueChanged.AddListener(_ => buttons.ChangedToggleValue());
            Set(buttons, "selectSE", selectSE);
            Set(buttons, "titleCanvas", title);
            Set(buttons, "optionCanvas", option);
            Set(buttons, "rankingCanvas", ranking);
            Set(buttons, "scoreGraphCanvas", scoreGraph);
            Set(buttons, "experimentBtn", experiment);
            Set(buttons, "experimentBtn_image", experiment.gameObject.Get<Image>());
            Set(buttons, "experimentBtn_txt", experiment.GetComponentInChildren<TMP_Text>());
            Set(buttons, "disabilitiesToggle", toggle);

            // オプション
            Set(options, "selectSE", selectSE);
            Set(options, "mainCanvas", title);
            Set(options, "optionCanvas", option);
            var o = option.transform;
            // OptionBtn receives each option button's Image, not the button. The grid steps 180 in
            // x from -420: the 15, 9 and 6 buttons sit on row y = 200, the 4 buttons at 140, the
            // target images at 60, animation at -20 and the follow counts at -100.
            Set(options, "fifteenBtnImage", Button("15Btn", o, -420, 200, options.Clicked15Btn).gameObject.Get<Image>());
            Set(options, "nineLeftBtnImage", Button("9LBtn", o, -240, 200, options.Clicked9LBtn).gameObject.Get<Image>());
            Set(options, "nineCenterBtnImage", Button("9CBtn", o, -60, 200, options.Clicked9CBtn).gameObject.Get<Image>());
            Set(options, "nineRightBtnImage", Button("9RBtn", o, 120, 200, options.Clicked9RBtn).gameObject.Get<Image>());
            Set(options, "sixBtnImage", Button("6Btn", o, 300, 200, options.Clicked6Btn).gameObject.Get<Image>());
            Set(options, "fourLeftBtnImage", Button("4LBtn", o, -420, 140, options.Clicked4LBtn).gameObject.Get<Image>());
            Set(options, "fourCenterBtnImage", Button("4CBtn", o, -240, 140, options.Clicked4CBtn).gameObject.Get<Image>());
            Set(options, "fourRightBtnImage", Button("4RBtn", o, -60, 140, options.Clicked4RBtn).gameObject.Get<Image>());
            Set(options, "defaultBtnImage", Button("DefaultTargetBtn", o, -420, 60, options.ClickedDefaultTargetBtn).gameObject.Get<Image>());
            Set(options, "narutoBtnImage", Button("NarutoTargetBtn", o, -240, 60, options.ClickedNarutoTargetBtn).gameObject.Get<Image>());
            Set(options, "flowerBtnImage", Button("FlowerTargetBtn", o, -60, 60, options.ClickedFlowerTargetBtn).gameObject.Get<Image>());
            Set(options, "shibaBtnImage", Button("ShibaTargetBtn", o, 120, 60, options.ClickedShibaTargetBtn).gameObject.Get<Image>());
            Set(options, "AnimationONImage", Button("AnimationONBtn", o, -420, -20, options.ClickedAnimationONBtn).gameObject.Get<Image>());
            Set(options, "AnimationOFFImage", Button("AnimationOFFBtn", o, -240, -20, options.ClickedAnimationOFFBtn).gameObject.Get<Image>());
            // The follow-count images are stored twice, in four single fields and in one list
            // ordered 3, 5, 7, 10, so list index 0 is the 3 button and index 3 the 10 button.
            var follow = new List<Image>
            {
                Button("FollowTarget3Btn", o, -420, -100, options.ClickedFollowTarget3Btn).gameObject.Get<Image>(),
                Button("FollowTarget5Btn", o, -240, -100, options.ClickedFollowTarget5Btn).gameObject.Get<Image>(),
                Button("FollowTarget7Btn", o, -60, -100, options.ClickedFollowTarget7Btn).gameObject.Get<Image>(),
                Button("FollowTarget10Btn", o, 120, -100, options.ClickedFollowTarget10Btn).gameObject.Get<Image>(),
            };
            Set(options, "followTarget3BtnImage", follow[0]);
            Set(options, "followTarget5BtnImage", follow[1]);
            Set(options, "followTarget7BtnImage", follow[2]);
            Set(options, "followTarget10BtnImage", follow[3]);
            Set(options, "btnImageList_FollowTargetNum", follow);
            Button("OptionBackBtn", o, 0, -300, options.ClickedBackBtn);
            // Slider and text field both report to SetSliderManager: the slider on each value
            // change, the text field only when editing ends.
            var sliderManager = Add<SetSliderManager>(script);
            var slider = Slider("WordLoopSlider", o, -200, -200, 1, 10);
            // wholeNumbers limits the slider to integer values.
            slider.wholeNumbers = true;
            slider.onValueChanged.AddListener(_ => sliderManager.ChangedSldierValue());
            var countText = UI("WordLoopInputField", o, 100, -200, 100, 40, typeof(TMP_InputField)).Get<TMP_InputField>();
            countText.onEndEdit.AddListener(_ => sliderManager.ChangedTextValue());
            Set(sliderManager, "setSlider", slider);
            Set(sliderManager, "setCountText", countText);

            // ランキングと得点分布
            Set(ranks, "mainCanvas", title);
            Set(ranks, "rankingCanvas", ranking);
            Set(ranks, "scoreGraphCanvas", scoreGraph);
            Set(ranks, "selectSE", selectSE);
            Button("RankingBackBtn", ranking.transform, 0, -300, ranks.ClickedBackBtn);
            Button("ScoreGraphBackBtn", scoreGraph.transform, 0, -300, ranks.ClickedScoreGraphBackBtn);
            // GetRankingData, LoadRanking and CreateScoreGraph share one RankingObject that sits
            // outside every canvas.
            var rankingData = Obj("RankingObject");
            Add<GetRankingData>(rankingData);
            var load = Add<LoadRanking>(rankingData);
            Set(load, "playerName_txt", TMP("PlayerNameText", ranking.transform, -150, 0));
            Set(load, "score_txt", TMP("ScoreText", ranking.transform, 150, 0));
            var graph = Add<CreateScoreGraph>(rankingData);
            // ScoreBars, 900 by 450, becomes the parent for the bars; the bar template is built
            // with no parent and passed to Prefab, so it stays outside the score-graph canvas.
            var bars = UI("ScoreBars", scoreGraph.transform, 0, 0, 900, 450);
            Set(graph, "parent_scoreBarImageObject", bars);
            Set(graph, "scoreBarImageObject", Prefab(UI("ScoreBarImage", null, 0, 0, 10, 1, typeof(Image))));
            Set(graph, "numOfPeopleText", TMP("NumOfPeopleText", scoreGraph.transform, -480, 0));
        }
    }
}
