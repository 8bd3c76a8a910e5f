/*
 * Builds the pieces of a level's help from plain objects: two buildings, two arrows, the game
 * assistant and three help pages. Run prints the pages' texts and shows the arrows one identifier
 * at a time. It then samples the assistant bubble's scale after each text change and clicks the
 * third page's done button. Three of the builders create their object inactive, fill the component
 * and only then activate it.
 */
using System.Reflection;
using Buildings;
using UI.Help;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// `-- help`: the level's help arrows, the game assistant's bubble and the three help pages.
    /// </summary>
    public static class HelpScenario
    {
        /// <summary>An arrow object with its container (the child that shows the arrow) under it.</summary>
        public static T BuildArrow<T>(string _identifier, Vector3 _position, bool _autoregister = true) where T : InteractiveArrow
        {
            var go = new GameObject(_identifier + "Arrow");
            // Inactive while identifier, container and autoregister are set, so the arrow's Awake
            // and OnEnable see them at activation.
            go.SetActive(false);
            go.transform.position = _position;
            var container = new GameObject("Container");
            container.transform.parent = go.transform;
            container.AddComponent<tk2dSprite>();
            var arrow = go.AddComponent<T>();
            arrow.identifier = _identifier;
            arrow.container = container;
            arrow.autoregister = _autoregister;
            go.SetActive(true);
            return arrow;
        }

        public static T BuildBuilding<T>(Vector3 _position) where T : Building
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.position = _position;
            return go.AddComponent<T>();
        }

        /// <summary>A bubble with its text mesh under it.</summary>
        public static T BuildBubble<T>(GameObject _parent, string _name) where T : Bubble
        {
            var go = new GameObject(_name);
            go.SetActive(false);
            if (_parent != null) go.transform.parent = _parent.transform;
            var bubble = go.AddComponent<T>();
            bubble.text = Program.Add<tk2dTextMesh>(go, "Text");
            go.SetActive(true);
            return bubble;
        }

        /// <summary>The game assistant with its bubble.</summary>
        public static GameAssistantBubble BuildAssistant()
        {
            var go = new GameObject("GameAssistant");
            go.AddComponent<GameAssistant>();
            // The bubble sits under the GameAssistant object, and it is the bubble, not the
            // assistant, that is returned.
            return BuildBubble<GameAssistantBubble>(go, "Bubble");
        }

        /// <summary>A help page: a text mesh, a bubble or the done button under it for each of its fields.</summary>
        public static T BuildPage<T>() where T : HelpContent
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var page = go.AddComponent<T>();
            // GetFields() with no flags returns public fields, inherited ones included, and only
            // fields whose type is exactly tk2dTextMesh, Bubble or tk2dUIItem get a child named
            // after the field. For example, a public tk2dUIItem doneButton gets a "doneButton"
            // child.
            foreach (var field in typeof(T).GetFields())
            {
                if (field.FieldType == typeof(tk2dTextMesh)) field.SetValue(page, Program.Add<tk2dTextMesh>(go, field.Name));
                if (field.FieldType == typeof(Bubble)) field.SetValue(page, BuildBubble<Bubble>(go, field.Name));
                if (field.FieldType == typeof(tk2dUIItem)) field.SetValue(page, Program.Add<tk2dUIItem>(go, field.Name));
            }
            go.SetActive(true);
            return page;
        }

        public static void Run()
        {
            var help = HelpController.GetInstance();
            BuildBuilding<OxygenBuilding>(new Vector3(-2, 1, 0));
            BuildBuilding<ShootingBuilding>(new Vector3(3, 2, 0));
            var arrows = new InteractiveArrow[]
            {
                BuildArrow<InteractiveArrow>("OxygenBar", new Vector3(-4, 3, -1)),
                BuildArrow<InteractiveArrowSearchingBuildings>("Building", new Vector3(0, 0, -2))
            };
            var bubble = BuildAssistant();
            // Pages are built in this order, so pages[2] below is the ThirdPage.
            var pages = new HelpContent[] { BuildPage<FirstPage>(), BuildPage<SecondPage>(), BuildPage<ThirdPage>() };
            foreach (var page in pages)
            {
                Program.Print(page.name + " title: " + page.title.text);
                // title, reached through HelpContent, is printed once above, and DeclaredOnly
                // keeps this loop to fields the page class declares itself.
                foreach (var field in page.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(page);
                    // A Bubble field prints its text mesh and a tk2dTextMesh prints itself; any
                    // other value, such as the done button, becomes null and is skipped.
                    var text = value is Bubble ? ((Bubble)value).text : value as tk2dTextMesh;
                    if (text != null) Program.Print("  " + field.Name + ": " + text.text);
                }
            }

            // The game is paused before the arrows are shown, and the done-button line later
            // prints whether it is still paused.
            GameController.Pause();
            Program.Print("help shown, game paused: " + GameController.gamePaused);
            PrintArrows(arrows);
            // Arrows are printed before any ShowArrow and after each one, so the output shows
            // which containers each identifier turns on.
            help.ShowArrow("OxygenBar");
            PrintArrows(arrows);
            help.ShowArrow("Building");
            PrintArrows(arrows);

            bubble.SetText("HP_Page1_BuildTowersBubble");
            Program.Print("assistant says: " + bubble.text.text);
            PrintScale(bubble, 0.4f);
            bubble.SetText("HP_Page3_OxygenBuildingBubble");
            Program.Print("assistant says: " + bubble.text.text);
            PrintScale(bubble, 0.5f);

            var third = (ThirdPage)pages[2];
            Program.Print("assistant exists: " + !GameAssistant.IsNull);
            third.doneButton.SimulateClick();
            // This is read right after the click, with no frame stepped, so it shows what the
            // click did at once.
            Program.Print("page 3 done clicked: page shown " + third.activeSelf + ", game paused " + GameController.gamePaused + ", assistant exists " + !GameAssistant.IsNull);
        }

        static void PrintArrows(InteractiveArrow[] _arrows)
        {
            foreach (var arrow in _arrows)
                Program.Print("  arrow " + arrow.identifier + (arrow.container.activeSelf ? " shown" : " hidden") + " at " + arrow.position);
        }

        static void PrintScale(GameAssistantBubble _bubble, float _seconds)
        {
            // Sampling assumes 30 frames per second. For 0.4 s, Mathf.RoundToInt(12.0) = 12 steps,
            // printing on frames 0, 2 … 10 for six values plus one after the loop, seven in all;
            // 0.5 s gives 15 steps and nine values.
            for (var frame = 0; frame < Mathf.RoundToInt(_seconds * 30); frame++)
            {
                if (frame % 2 == 0) Program.Print("  bubble scale " + _bubble.localScale.x.ToString("0.00"));
                Engine.Step(Engine.frameSeconds);
            }
            Program.Print("  bubble scale " + _bubble.localScale.x.ToString("0.00"));
        }
    }
}
