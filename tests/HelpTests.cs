/*
 * Tests for the help screens: arrows registered with HelpController under a key, an arrow that
 * homes in on a building, bubbles filled from Localization keys, the assistant bubble's scale
 * animation, and the help pages. Each test begins with Engine.Reset and builds only the objects it
 * needs through HelpScenario. Animations are driven by advancing the engine: Engine.Run for a span
 * of seconds, or Engine.Step for a single frame. Expected strings are looked up at run time rather
 * than written out, except for one literal title.
 */
using Buildings;
using Example;
using UI.Help;
using UnityEngine;
using Xunit;

namespace Tests
{
    using Assert = Xunit.Assert;

    public class HelpTests
    {
        /// <summary>
        /// Looks up the same key through Localization, so an assertion passes whatever text the key
        /// currently maps to.
        /// </summary>
        static string Text(string _key) => Localization.GetInstance().GetValue(_key);

        /// <summary>
        /// Builds an arrow registered under "Building" at depth -2; the tests check that this z is
        /// kept when the arrow moves.
        /// </summary>
        static InteractiveArrowSearchingBuildings SearchingArrow() =>
            HelpScenario.BuildArrow<InteractiveArrowSearchingBuildings>("Building", new Vector3(0, 0, -2));

        [Fact]
        public void ArrowStartsHiddenAndTheHelpControllerShowsAndHidesItThroughItsContainer()
        {
            Engine.Reset();
            var arrow = HelpScenario.BuildArrow<InteractiveArrow>("OxygenBar", new Vector3(-4, 3, -1));
            // A newly built arrow starts with its container inactive, and ShowArrow by key
            // switches only that container on.
            Assert.False(arrow.container.activeSelf);
            HelpController.GetInstance().ShowArrow("OxygenBar");
            Assert.True(arrow.container.activeSelf);
            Assert.True(arrow.gameObject.activeSelf);
            // ResetSteps hides every shown arrow again by turning its container off.
            HelpController.GetInstance().ResetSteps();
            Assert.False(arrow.container.activeSelf);
        }

        [Fact]
        public void SearchingArrowMovesOntoTheFirstBuildingThatIsNeitherOxygenNorVitamineKeepingItsDepth()
        {
            Engine.Reset();
            HelpScenario.BuildBuilding<OxygenBuilding>(new Vector3(-2, 1, 0));
            HelpScenario.BuildBuilding<VitamineBuilding>(new Vector3(-1, 1, 0));
            // Oxygen and Vitamine buildings are skipped, so the Shooting building at (3,2,0) is
            // the first fit and the Artillery one is never reached.
            HelpScenario.BuildBuilding<ShootingBuilding>(new Vector3(3, 2, 0));
            HelpScenario.BuildBuilding<ArtilleryBuilding>(new Vector3(5, 5, 0));
            var arrow = SearchingArrow();
            HelpController.GetInstance().ShowArrow("Building");
            Assert.True(arrow.container.activeSelf);
            // The arrow takes the building's x and y but keeps its own z: (3,2,0) with z -2 gives
            // (3,2,-2).
            Assert.Equal(new Vector3(3, 2, -2), arrow.position);
        }

        [Fact]
        public void BubbleShowsItsKeysTextAndTheAssistantsBubbleGrowsThenShrinksAndGrowsOnNewText()
        {
            Engine.Reset();
            var bubble = HelpScenario.BuildBubble<Bubble>(null, "Bubble");
            bubble.SetText("HP_Page1_Title");
            Assert.Equal("How to play", bubble.text.text);

            var assistant = HelpScenario.BuildAssistant();
            // Before any text is set, the assistant's bubble has zero scale.
            Assert.Equal(0f, assistant.localScale.x);
            assistant.SetText("HP_Page1_OxygenBubble");
            // After 0.2 s the bubble is part way grown, and after 0.4 s in total it, and its text,
            // are at full size.
            Engine.Run(0.2f);
            Assert.InRange(assistant.localScale.x, 0.1f, 0.9f);
            Engine.Run(0.2f);
            Assert.Equal(Vector3.one, assistant.localScale);
            Assert.Equal(Vector3.one, assistant.text.localScale);

            assistant.SetText("HP_Page1_BuildTowersBubble");
            // The new text is in place at once, before the shrink animation starts.
            Assert.Equal(Text("HP_Page1_BuildTowersBubble"), assistant.text.text);
            // One frame in, the full-size bubble has only begun to shrink; 0.1 s later it is near
            // zero; within 0.3 s more it is back to 1, to three decimal places.
            Engine.Step(Engine.frameSeconds);
            Assert.InRange(assistant.localScale.x, 0.1f, 0.9f);
            Engine.Run(0.1f);
            Assert.InRange(assistant.localScale.x, 0f, 0.1f);
            Engine.Run(0.3f);
            Assert.Equal(1f, assistant.localScale.x, 3);
        }

        [Fact]
        public void PagesFillTheirTextsOnWakeAndPageThreesDoneButtonResumesTheGameWithoutTheAssistant()
        {
            Engine.Reset();
            var first = HelpScenario.BuildPage<FirstPage>();
            var second = HelpScenario.BuildPage<SecondPage>();
            Assert.Equal(Text("HP_Page1_Title"), first.title.text);
            Assert.Equal(Text("HP_Page1_BuildTowersBubble"), first.buildTowersBubble.text.text);
            Assert.Equal(Text("HP_Page2_Title"), second.title.text);
            Assert.Equal(Text("HP_Page2_VitamineBuilding_Description"), second.vitamineBuildingDesc.text);

            // The game is paused first so that the done button has something to resume, and an
            // assistant is built so that its removal can be checked.
            GameController.Pause();
            HelpScenario.BuildAssistant();
            var third = HelpScenario.BuildPage<ThirdPage>();
            Assert.Equal(Text("HP_WaveIndicatorBubble"), third.waveIndicatorBubble.text.text);
            // The bonus bubble's text is only required to be set, not to equal any particular key.
            Assert.NotNull(third.bonusBubble.text.text);
            Assert.False(GameAssistant.IsNull);
            third.doneButton.SimulateClick();
            Assert.False(third.activeSelf);
            Assert.False(GameController.gamePaused);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(GameAssistant.IsNull);
        }

        [Fact]
        public void ArrowWithAutoregisterOffIsNotRegisteredUntilRegister()
        {
            Engine.Reset();
            // With autoregister false, ShowArrow cannot find the arrow until Register is called.
            var arrow = HelpScenario.BuildArrow<InteractiveArrow>("OxygenBar", Vector3.zero, false);
            HelpController.GetInstance().ShowArrow("OxygenBar");
            Assert.False(arrow.container.activeSelf);
            arrow.Register();
            HelpController.GetInstance().ShowArrow("OxygenBar");
            Assert.True(arrow.container.activeSelf);
        }

        [Fact]
        public void SearchingArrowWithNoFittingBuildingStaysHiddenWhereItIs()
        {
            Engine.Reset();
            HelpScenario.BuildBuilding<OxygenBuilding>(new Vector3(-2, 1, 0));
            HelpScenario.BuildBuilding<VitamineBuilding>(new Vector3(-1, 1, 0));
            var arrow = SearchingArrow();
            HelpController.GetInstance().ShowArrow("Building");
            // With no fitting building the container stays off and the position stays at (0,0,-2).
            Assert.False(arrow.container.activeSelf);
            Assert.Equal(new Vector3(0, 0, -2), arrow.position);
        }

        [Fact]
        public void NewTextWhileTheAssistantsBubbleIsGrowingStartsTheGrowthAgainFromNothing()
        {
            Engine.Reset();
            var assistant = HelpScenario.BuildAssistant();
            assistant.SetText("HP_Page1_OxygenBubble");
            Engine.Run(0.2f);
            // Partway through growing (scale above 0.3 after 0.2 s), a new text drops the scale
            // straight to 0 and does not shrink first as it does from full size.
            Assert.True(assistant.localScale.x > 0.3f);
            assistant.SetText("HP_Page1_BuildTowersBubble");
            Assert.Equal(0f, assistant.localScale.x);
            Engine.Step(Engine.frameSeconds);
            // It then regrows from nothing: under 0.05 after one frame, between 0.1 and 0.3 after
            // 0.1 s more, and 1 after a further 0.2 s.
            Assert.InRange(assistant.localScale.x, 0f, 0.05f);
            Engine.Run(0.1f);
            Assert.InRange(assistant.localScale.x, 0.1f, 0.3f);
            Engine.Run(0.2f);
            Assert.Equal(1f, assistant.localScale.x, 3);
        }
    }
}
