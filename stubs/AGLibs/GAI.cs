// Stands in for the plugin library's Google Analytics bridge: logged transactions are kept.
using System.Collections.Generic;

namespace AGLibs
{
    public class GAI : MonoSingletonPersistent<GAI>
    {
        public readonly List<string> transactions = new List<string>();

        public void LogTransaction(string _transactionId, string _affiliation, double _revenue, double _tax, double _shipping)
        {
            transactions.Add(_transactionId + " " + _affiliation + " " + _revenue + " " + _tax + " " + _shipping);
        }
    }
}
