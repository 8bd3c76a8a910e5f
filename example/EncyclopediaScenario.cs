/*
 * Builds the encyclopedia window, opens it from level select and drives it as a player would,
 * printing window state, analytics events and page contents. BuildWindow assembles a category
 * index page and an enemies category whose page template holds a given number of EnemiesItem
 * slots. Run then clicks buttons found by name, turns pages with Next and with two swipes, and
 * closes twice. PrintState and PrintPage read the window through UIEncyclopedia.GetInstance, so
 * they only work after LoadScene.
 */
using System.Linq;
using Tips;
using UI;
using UI.Encyclopedia;
using UI.Heroes;
using UI.LevelSelect;
using UnityEngine;
using WelsarioGames.Analytics;

namespace Example
{
    /// <summary>
    /// `-- encyclopedia`: opened from level select with Rocky already seen; the enemies category's
    /// pages turned by buttons and a swipe; Close twice.
    /// </summary>
    public static class EncyclopediaScenario
    {
        /// <summary>
        /// BuildItem turns these five names into the thumbnail sprite names each item can show.
        /// </summary>
        static readonly string[] enemies = { "Pneumococcus", "Rabies_Mini", "Rocky", "Tuberculosis", "Volt" };

        /// <summary>The scenes: "LevelSelect", "UIHeroesRoom" and "UIEncyclopedia" with _itemsPerPage items on the enemies page template.</summary>
        public static void AddScenes(int _itemsPerPage)
        {
            Engine.AddScene("LevelSelect", () => new GameObject("LevelSelect").AddComponent<LevelSelectController>());
            Engine.AddScene("UIHeroesRoom", () => new GameObject("UIHeroesRoom").AddComponent<UIHeroesRoom>());
            Engine.AddScene("UIEncyclopedia", () => BuildWindow(_itemsPerPage));
        }

        static UIEncyclopedia BuildWindow(int _itemsPerPage)
        {
            var root = new GameObject("UIEncyclopedia");
            // Components are added and wired while the root is inactive, so UIEncyclopedia and its
            // children only wake at the SetActive(true) below, after categories and buttons are
            // set.
            root.SetActive(false);
            var window = root.AddComponent<UIEncyclopedia>();
            window.backButton = Program.Add<tk2dUIItem>(root, "Back");
            window.nextButton = Program.Add<tk2dUIItem>(root, "Next");
            window.buttons = new[] { Program.Add<tk2dUIItem>(root, "Close"), Program.Add<tk2dUIItem>(root, "Background") };

            var first = Program.Add<UIEncyclopediaCategory>(root, "FirstPage");
            var firstPage = Program.Add<UIEncyclopediaPage>(first.gameObject, "Page - 0");
            // The index page's buttons are named after categories, and Run finds them by these
            // names, so renaming one here breaks the matching Button call.
            firstPage.buttons = new[] { "EnemiesCategory", "TipsCategory", "BuildingsCategory", "OthersCategory" }
                .Select(_n => Program.Add<tk2dUIItem>(firstPage.gameObject, _n)).ToArray();
            first.pages.Add(firstPage);

            var enemiesCategory = Program.Add<EnemiesCategory>(root, "EnemiesCategory");
            var template = Program.Add<UIEncyclopediaPage>(enemiesCategory.gameObject, "PageTemplate");
            // The template gets an empty button array but _itemsPerPage items named Item0, Item1
            // and so on; with Run's value of 2 these are Item0 and Item1.
            template.buttons = new tk2dUIItem[0];
            template.items = Enumerable.Range(0, _itemsPerPage).Select(_i => (EncyclopediaItem)BuildItem(template.gameObject, "Item" + _i)).ToArray();
            enemiesCategory.pageTemplate = template;

            window.categories = new[] { first, enemiesCategory };
            root.SetActive(true);
            return window;
        }

        static EnemiesItem BuildItem(GameObject _page, string _name)
        {
            var item = Program.Add<EnemiesItem>(_page, _name);
            item.thumbnailSprite = Program.Add<tk2dSprite>(item.gameObject, "Thumbnail");
            // Each thumbnail knows "<name>_Thumbnail" for the five enemies, e.g.
            // "Rocky_Thumbnail", plus "Default_Thumbnail", six names in all.
            item.thumbnailSprite.spriteNames = enemies.Select(_e => _e + "_Thumbnail").Concat(new[] { "Default_Thumbnail" }).ToArray();
            item.title = Program.Add<tk2dTextMesh>(item.gameObject, "Title");
            item.description = Program.Add<tk2dTextMesh>(item.gameObject, "Description");
            item.livesText = Program.Add<tk2dTextMesh>(item.gameObject, "Lives");
            item.defenseText = Program.Add<tk2dTextMesh>(item.gameObject, "Defense");
            item.speedText = Program.Add<tk2dTextMesh>(item.gameObject, "Speed");
            item.attackText = Program.Add<tk2dTextMesh>(item.gameObject, "Attack");
            item.oxygenText = Program.Add<tk2dTextMesh>(item.gameObject, "Oxygen");
            item.livesAttackText = Program.Add<tk2dTextMesh>(item.gameObject, "LivesAttack");
            return item;
        }

        /// <summary>The window's button or page button of that name.</summary>
        public static tk2dUIItem Button(string _name)
        {
            // Unity's FindObjectsOfType returns only active objects, so the back and next buttons
            // are appended from the window itself to be found while hidden; First throws
            // InvalidOperationException when no object has the name.
            return Object.FindObjectsOfType<tk2dUIItem>().Concat(new[] { UIEncyclopedia.GetInstance().backButton, UIEncyclopedia.GetInstance().nextButton })
                .First(_b => _b.name == _name);
        }

        /// <summary>A finger going down at x _from and moving to x _to.</summary>
        public static void Swipe(float _from, float _to)
        {
            // Each touch phase is held for exactly one frame step: Began at _from, then Moved and
            // Ended at _to, all at y 300. Swipe(300, 360) thus moves the finger 60 pixels to the
            // right.
            Engine.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(_from, 300f) });
            Engine.Step(Engine.frameSeconds);
            Engine.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(_to, 300f) });
            Engine.Step(Engine.frameSeconds);
            Engine.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(_to, 300f) });
            Engine.Step(Engine.frameSeconds);
            // Clearing the touches afterwards keeps the ended finger from being seen again on
            // later frames.
            Engine.SetTouches();
        }

        static void PrintState(string _what)
        {
            var window = UIEncyclopedia.GetInstance();
            Program.Print(_what + ": " + window.status + ", state " + GameStateController.Instance.state + ", paused " + GameController.gamePaused
                + ", camera freezed " + Camera2D.Instance.freezed);
        }

        static void PrintPage()
        {
            var category = UIEncyclopedia.GetInstance().categories.First(_c => _c.activeSelf);
            // A category without pages prints as page 1/0 with no items; currPage is shown
            // one-based, so currPage 0 of 3 pages reads "page 1/3".
            var page = category.numPages > 0 ? category.pages[category.currPage] : null;
            Program.Print(category.name + " page " + (category.currPage + 1) + "/" + category.numPages
                + ", back " + UIEncyclopedia.GetInstance().backButton.activeSelf + ", next " + UIEncyclopedia.GetInstance().nextButton.activeSelf);
            if (page == null || page.items == null) return;
            // The foreach casts every item to EnemiesItem, which holds because BuildItem is the
            // only source of items here.
            foreach (EnemiesItem item in page.items)
            {
                if (!item.activeSelf) { Program.Print("  (empty item hidden)"); continue; }
                Program.Print("  " + item.name + ": " + item.title.text + " - " + item.description.text + " | lives " + item.livesText.text
                    + ", defense " + item.defenseText.text + ", speed " + item.speedText.text + ", attack " + item.attackText.text
                    + ", oxygen " + item.oxygenText.text + ", lives attack " + item.livesAttackText.text + ", thumbnail " + item.thumbnailSprite.spriteName);
            }
        }

        public static void Run()
        {
            AddScenes(2);
            tk2dSwitchCollectionsByPlatform.usedHighResTextures = false;
            EnemyTipContent.SetAlreadySeen("Rocky");
            GameController.Play();
            // Level select is loaded after Play so the window opens from there; the heroes-room
            // check below prints whether opening also loaded "UIHeroesRoom".
            Application.LoadLevel("LevelSelect");
            var analytics = AutoSerializedAsset<AGAnalytics>.Instance;

            UIEncyclopedia.LoadScene();
            Program.Print("opened from level select; heroes room loaded " + (UIHeroesRoom.GetInstance() != null));
            PrintState("opening");
            Engine.Run(0.6f);
            PrintState("after 0.6 s");
            foreach (var e in analytics.events) Program.Print("event " + e.name + " " + e.builder);

            // These three category buttons are clicked without changing page, and the next print
            // lists every URL the engine recorded as opened.
            foreach (var name in new[] { "TipsCategory", "BuildingsCategory", "OthersCategory" }) Button(name).SimulateClick();
            Program.Print("opened " + string.Join(", ", Engine.openedURLs));
            Button("EnemiesCategory").SimulateClick();
            // One frame is stepped after choosing the enemies category, so anything it does on its
            // next update has run before its first page is printed.
            Engine.Step(Engine.frameSeconds);
            PrintPage();
            Button("Next").SimulateClick();
            PrintPage();
            Button("Next").SimulateClick();
            PrintPage();
            // Both swipes start at x 300 and go left to right, 30 and then 60 pixels, and printing
            // the page after each shows which distance turns a page.
            Swipe(300f, 330f);
            Program.Print("30-pixel swipe left to right:");
            PrintPage();
            Swipe(300f, 360f);
            Program.Print("60-pixel swipe left to right:");
            PrintPage();

            // The first Close is printed together with the page; the second Close hits a window
            // already closing, and 0.6 s later the settled state is printed.
            Button("Close").SimulateClick();
            Program.Print("Close:");
            PrintPage();
            PrintState("after Close");
            Button("Close").SimulateClick();
            PrintState("Close again");
            Engine.Run(0.6f);
            PrintState("after 0.6 s");
        }
    }
}
