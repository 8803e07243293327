/*
 * Holds price tables for coin packs and levels that are set in the inspector. Awake assigns the
 * static Instance, so Instance is null until that Awake has run.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using UnityEngine.UI;


[System.Serializable]
public class ChargeData_order
{
    public int CoinsNum;//金币数量
    public float PayPrices;

}

[System.Serializable]
public class LevelData_order
{
    public int PayPrices;
}


public class GameDataCenterNewOrder : MonoBehaviour
{
    public List<ChargeData_order> Game_Charge;
    public List<LevelData_order> Game_levelprices_order;
        public static GameDataCenterNewOrder Instance;

    void Awake()
    {
        Instance = this;
    }
}
