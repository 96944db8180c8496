/*
 * Sells six coin packs through an Android billing plugin. init registers the product IDs,
 * subscribes to purchase and consume events, and connects. After a successful connection, product
 * details are fetched, prices are passed to ShopManager, and any packs still listed as owned are
 * consumed. A successful purchase is consumed right away, and coins are credited only when the
 * consume succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class InappPurchaseController : MonoBehaviour
{
    public const string COIN_ID_300 = "300coin";
    public const string COIN_ID_1500 = "1500coin";
    public const string COIN_ID_3800 = "3800coin";
    public const string COIN_ID_9900 = "9900coin";
    public const string COIN_ID_15000 = "15000coin";
    public const string COIN_ID_25000 = "25000coin";

    /// <summary>
    /// Becomes true only after product details load successfully.
    /// </summary>
    static bool _isInited = false;
    /// <summary>
    /// Guards init so that later Start calls do not add the products or event handlers a second
    /// time.
    /// </summary>
    static bool ListnersAdded = false;

    private void Start()
    {
        init();
    }

    public static void init() {
        if (ListnersAdded) {
            return;
        }

        AndroidInAppPurchaseManager.Client.AddProduct(COIN_ID_300);
        AndroidInAppPurchaseManager.Client.AddProduct(COIN_ID_1500);
        AndroidInAppPurchaseManager.Client.AddProduct(COIN_ID_3800);
        AndroidInAppPurchaseManager.Client.AddProduct(COIN_ID_9900);
        AndroidInAppPurchaseManager.Client.AddProduct(COIN_ID_15000);
        AndroidInAppPurchaseManager.Client.AddProduct(COIN_ID_25000);

        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

        //init connection:
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        // Connecting last means the setup handler is already subscribed when the result arrives.
        AndroidInAppPurchaseManager.Client.Connect();
        ListnersAdded = true;
    }



    public static void purchase(string SKU) {
        AndroidInAppPurchaseManager.Client.Purchase(SKU);
    }

    //ui
    public void Buy300coin()
    {
        AndroidInAppPurchaseManager.Client.Purchase(COIN_ID_300);
    }
    public void Buy1500coin()
    {
        AndroidInAppPurchaseManager.Client.Purchase(COIN_ID_1500);
    }
    public void Buy3800coin()
    {
        AndroidInAppPurchaseManager.Client.Purchase(COIN_ID_3800);
    }
    public void Buy9900coin()
    {
        AndroidInAppPurchaseManager.Client.Purchase(COIN_ID_9900);
    }
    public void Buy15000coin()
    {
        AndroidInAppPurchaseManager.Client.Purchase(COIN_ID_15000);
    }
    public void Buy25000coin()
    {
        AndroidInAppPurchaseManager.Client.Purchase(COIN_ID_25000);
    }

    public static void consume(string SKU) {
        AndroidInAppPurchaseManager.Client.Consume(SKU);
    }

    public static bool isInited {
        get {
            return _isInited;
        }
    }

    //--------------------------------------
    // Events
    //--------------------------------------
    static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
        // A successful purchase of a known pack is consumed right away. Unknown SKUs are ignored.
        switch (purchase.SKU) {
            case COIN_ID_300:
                consume(COIN_ID_300);
                break;
            case COIN_ID_1500:
                consume(COIN_ID_1500);
                break;
            case COIN_ID_3800:
                consume(COIN_ID_3800);
                break;
            case COIN_ID_9900:
                consume(COIN_ID_9900);
                break;
            case COIN_ID_15000:
                consume(COIN_ID_15000);
                break;
            case COIN_ID_25000:
                consume(COIN_ID_25000);
                break;
        }
    }

    static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
        // Coins are credited here, after the consume succeeds, with the amount matching each
        // pack's ID.
        switch (purchase.SKU) {
            case COIN_ID_300:
                ShopManager.Instance.AddCoins(300);

                break;

            case COIN_ID_1500:
                ShopManager.Instance.AddCoins(1500);

                break;
            
            case COIN_ID_3800:
                ShopManager.Instance.AddCoins(3800);

                break;
            
            case COIN_ID_9900:
                ShopManager.Instance.AddCoins(9900);

                break;
            
            case COIN_ID_15000:
                ShopManager.Instance.AddCoins(15000);

                break;
            
            case COIN_ID_25000:
                ShopManager.Instance.AddCoins(25000);

                break;
        }
    }

    static void OnProductPurchased(BillingResult result) {
        if (result.IsSuccess) {
            OnProcessingPurchasedProduct(result.Purchase);
        }
        else {
            // A failure shows a native dialog with the billing response and message. The log line
            // below runs in both cases.
            AndroidMessage.Create("Product Purchase Failed", result.Response + " " + result.Message);
        }

        Debug.Log("Purchased Responce: " + result.Response.ToString() + " " + result.Message);
    }

    static void OnProductConsumed(BillingResult result) {

        if (result.IsSuccess) {
            OnProcessingConsumeProduct(result.Purchase);
        }
        else {
            AndroidMessage.Create("Product Cousume Failed", result.Response + " " + result.Message);
        }

        Debug.Log("Cousume Responce: " + result.Response.ToString() + " " + result.Message);
    }

    static void OnBillingConnected(BillingResult result) {
        // Unsubscribes itself so it handles a single connection result. On failure nothing more is
        // requested, and isInited stays false.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.IsSuccess) {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();

        }


        Debug.Log("Connection Responce: " + result.Response.ToString() + " " + result.Message);
    }

    static void OnRetrieveProductsFinised(BillingResult result) {

        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        //Lets just updaete store UI
        if (result.IsSuccess) {
            // Prices are loaded and owned packs are consumed before isInited becomes true.
            UpdateStoreData();
            _isInited = true;
        } else {
            AndroidMessage.Create("Connection Responce", result.Response + " " + result.Message);
        }

    }

    static void UpdateStoreData() {
        //Loop through loaded products
        LoadPrice();

        foreach (GoogleProductTemplate p in AndroidInAppPurchaseManager.Client.Inventory.Products) {
            Debug.Log("Loaded product: " + p.Title);
        }

        //Consume purchased products
        if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COIN_ID_300)){
            consume(COIN_ID_300);
        }

        if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COIN_ID_1500)){
            consume(COIN_ID_1500);
        }

        if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COIN_ID_3800)){
            consume(COIN_ID_3800);
        }

        if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COIN_ID_9900)){
            consume(COIN_ID_9900);
        }

        if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COIN_ID_15000)){
            consume(COIN_ID_15000);
        }

        if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(COIN_ID_25000)){
            consume(COIN_ID_25000);
        }
    }

    static void LoadPrice() {
        // Holds one localized price string for each loaded product, in the order the inventory
        // lists them.
        List<string> ListPrice = new List<string>();
        foreach (GoogleProductTemplate p in AndroidInAppPurchaseManager.Client.Inventory.Products) {
            ListPrice.Add(p.LocalizedPrice);
        }

        ShopManager.Instance.LoadPrice(ListPrice);
    }
}
