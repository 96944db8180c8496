/*
 * Checks the coin shop against the billing client that Session resets before each test. The shop's
 * start fills six prices and consumes any product already owned. A purchase adds coins only after
 * Pay has been called for that product. Consuming removes the product from the inventory.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The coin shop: InappPurchaseController and ShopManager over the billing stand-in.
public class ShopTests : Session
{
    [Fact]
    public void ShopStartShowsTheCataloguePricesInOrder(){
        Start();
        // txtPrice0 to txtPrice5 hold the catalogue prices, cheapest first.
        string[] prices = Enumerable.Range(0, 6).Select(i => GameObject.Find("txtPrice" + i).GetComponent<Text>().text).ToArray();
        Assert.Equal(new[]{ "$0.99", "$3.99", "$7.99", "$14.99", "$19.99", "$29.99" }, prices);
        Assert.True(InappPurchaseController.isInited);
    }

    [Fact]
    public void UnpaidPurchasesFailWithTheirDialogAndAddNoCoins(){
        Start();
        // Both the Buy method and the typed purchase command fail when unpaid, each showing the
        // dialog once.
        string shown = Play("InappPurchaseController Buy300coin", "InappPurchaseController purchase 25000coin");
        Assert.Equal(2, Count(shown, "dialog: Product Purchase Failed"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void PaidPurchaseIsConsumedAndAddsThatProductsCoins(){
        Start();
        AndroidInAppPurchaseManager.Client.Pay("3800coin");
        Assert.Contains("txtCoin: 3800", Play("InappPurchaseController Buy3800coin"));
        Assert.Equal(3800, PlayerPrefs.GetInt("Coin"));
        // The bought product is consumed at once, so the inventory no longer owns it.
        Assert.False(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("3800coin"));
    }

    [Fact]
    public void ProductOwnedBeforeTheShopStartsIsConsumedAtItsStart(){
        AndroidInAppPurchaseManager.Client.Pay("1500coin");
        // Paying and purchasing before Start leaves the product owned, and the shop's start
        // consumes it and credits 1500 coins.
        AndroidInAppPurchaseManager.Client.Purchase("1500coin");
        Start();
        Assert.Equal(1500, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void ConsumingAProductThatIsNotOwnedFails(){
        Start();
        Assert.Contains("dialog: Product Cousume Failed", Play("InappPurchaseController consume 300coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
    }
}
