/*
 * Singleton that keeps the coin total in PlayerPrefs under Coin and fills the shop's coin and
 * price labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    //--Singleton

    private static ShopManager instance;

    public static ShopManager Instance{
        get{
            return instance;
        }
    }

    public Text txtCoin;
    public Text[] txtPrice;

    void Awake()
    {
        instance = this;
    }

    public void AddCoins(int coinAdd){
        // A missing Coin key reads as 0; with 50 saved, AddCoins(20) saves 70 and shows 70.
        int coin = PlayerPrefs.GetInt("Coin") + coinAdd;
        PlayerPrefs.SetInt("Coin", coin);
        txtCoin.text = string.Empty + coin;
    }

    //giá theo thứ tự sản phẩm
    public void LoadPrice(List<string> prices){
        // Stops at the shorter list: extra prices are dropped, extra labels keep their text.
        for(int i = 0; i < prices.Count && i < txtPrice.Length; i++){
            txtPrice[i].text = prices[i];
        }
    }
}
