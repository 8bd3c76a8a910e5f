using System.Collections.Generic;

namespace Global.Config
{
    /// <summary>
    /// The diamond packs on sale by in-app id; inapp4 is the discount offer's pack.
    /// </summary>
    public static class InAppPurchases
    {
        public class InApp
        {
            public float price;
            public int numDiamonds;
        }

        public static Dictionary<string, InApp> inApps = new Dictionary<string, InApp>
        {
            { "inapp1", new InApp { price = 0.99f, numDiamonds = 500 } },
            { "inapp2", new InApp { price = 4.99f, numDiamonds = 3000 } },
            { "inapp3", new InApp { price = 9.99f, numDiamonds = 7000 } },
            { "inapp4", new InApp { price = 1.99f, numDiamonds = 2500 } }
        };
    }
}
