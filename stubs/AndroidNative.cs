// Stand-in for the Android native plugin and Google Play services (analytics, dialogs, billing,
// achievements and leaderboards), which this machine lacks; it is not the plugin. It prints what it
// sends or shows. Billing sells the products of store-products.txt and answers unpaid: a purchase
// fails unless a test's own call to Client.Pay has paid for it. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SA.Common.Pattern
{
    public static class Singleton<T> where T : MonoBehaviour
    {
        //the scene's T, or a new one
        public static T instance{
            get{
                T found = UnityEngine.Object.FindObjectOfType<T>();
                return found != null ? found : new GameObject(typeof(T).Name).AddComponent<T>();
            }
        }
    }
}

public class AndroidGoogleAnalytics : MonoBehaviour
{
    public void SendView(string view){
        Console.WriteLine("analytics view: " + view);
    }
}

public class AndroidMessage
{
    public static void Create(string title, string message){
        Console.WriteLine("dialog: " + title + ": " + message);
    }
}

public class GooglePlayManager : MonoBehaviour
{
    /// <summary>
    /// Static and in memory only, so unlocks and best scores last for one run of the program,
    /// whereas Google Play keeps them on its servers for the player's account.
    /// </summary>
    private static HashSet<string> achievements = new HashSet<string>();
    private static Dictionary<string, long> bestScores = new Dictionary<string, long>();

    public void UnlockAchievement(string achievementId){
        Console.WriteLine(achievements.Add(achievementId) ? "achievement unlocked: " + achievementId : "achievement already unlocked: " + achievementId);
    }

    public void SubmitScore(string leaderboardId, long score){
        long best;
        if(!bestScores.TryGetValue(leaderboardId, out best) || score > best){
            bestScores[leaderboardId] = score;
        }
        Console.WriteLine("leaderboard " + leaderboardId + ": " + score + ", best " + bestScores[leaderboardId]);
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class GoogleProductTemplate
{
    public string SKU;
    public string Title;
    public string LocalizedPrice;
}

public class BillingResult
{
    public int Response;
    public string Message;
    public GooglePurchaseTemplate Purchase;

    public BillingResult(int response, string message, string SKU = null){
        Response = response;
        Message = message;
        if(SKU != null){
            Purchase = new GooglePurchaseTemplate();
            Purchase.SKU = SKU;
        }
    }

    public bool IsSuccess{
        get{
            return Response == 0;
        }
    }
}

public class BillingInventory
{
    public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    internal List<string> purchased = new List<string>();

    public bool IsProductPurchased(string SKU){
        return purchased.Contains(SKU);
    }
}

public class AndroidInAppPurchaseManager
{
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    private static AndroidInAppPurchaseManager client;

    public static AndroidInAppPurchaseManager Client{
        get{
            return client ?? (client = new AndroidInAppPurchaseManager());
        }
    }

    public BillingInventory Inventory = new BillingInventory();
    private List<string> products = new List<string>();
    private List<string> paid = new List<string>();

    public void AddProduct(string SKU){
        products.Add(SKU);
    }

    public void Connect(){
        Send(ActionBillingSetupFinished, new BillingResult(0, "Billing connected"));
    }

    //the catalogue beside the program: SKU, title, price a line
    public void RetrieveProducDetails(){
        Inventory.Products.Clear();
        // Product details come from this file rather than from Google Play, and only SKUs added
        // with AddProduct are kept.
        foreach(string[] p in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "store-products.txt")).Select(l => l.Split(','))){
            if(products.Contains(p[0])){
                GoogleProductTemplate product = new GoogleProductTemplate();
                product.SKU = p[0];
                product.Title = p[1];
                product.LocalizedPrice = p[2];
                Inventory.Products.Add(product);
            }
        }
        Send(ActionRetrieveProducsFinished, new BillingResult(0, "Products retrieved"));
    }

    //for tests alone: the store takes payment for the next purchase of SKU
    public void Pay(string SKU){
        paid.Add(SKU);
    }

    public void Purchase(string SKU){
        if(!paid.Remove(SKU)){
            Send(ActionProductPurchased, new BillingResult(6, "Not paid"));
            return;
        }
        Inventory.purchased.Add(SKU);
        Send(ActionProductPurchased, new BillingResult(0, "Purchased", SKU));
    }

    public void Consume(string SKU){
        if(!Inventory.purchased.Remove(SKU)){
            Send(ActionProductConsumed, new BillingResult(8, "Item not owned"));
            return;
        }
        Send(ActionProductConsumed, new BillingResult(0, "Consumed", SKU));
    }

    private static void Send(Action<BillingResult> action, BillingResult result){
        if(action != null){
            action(result);
        }
    }
}
