// Stand-in for the GameAnalytics SDK: business (purchase) events are logged to the console.
using UnityEngine;

public class GA
{
    public class API
    {
        public class Business
        {
            public static void NewEvent(string eventName, string currency, int amount)
            {
                // The amount is in cents of the currency, as the game passes it.
                Debug.Log("[analytics] business event " + eventName + ": " + amount + " " + currency + " cents");
            }
        }
    }
}
