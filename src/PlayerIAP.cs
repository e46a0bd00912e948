/*
 * A ScriptableObject asset holding an array of per-player stat sets; MyGameManager.Load restores
 * it from the save entry named PlayerStat.
 */
using BayatGames.SaveGameFree;
using UnityEngine;

[CreateAssetMenu(menuName = "IAP/Player", fileName = "Player_IAP", order = 5)]
public class PlayerIAP : ScriptableObject
{
    [System.Serializable]
    public class IAPItem
    {
        public float speed; // Bikers
        public float weight;
        public float inAirSpeed;
        public float wheelieSpeed;
        public float leanSpeed;
        public float textureids;
        public float bikerTextureId;
    }

    public IAPItem[] mPlayer;

}
