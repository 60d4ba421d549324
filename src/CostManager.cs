using UnityEngine;

/// <summary>
/// Prices and pack sizes of the shop. Inspector values are copied to statics in Awake so the
/// static getters work without an instance.
/// </summary>
public class CostManager : MonoBehaviour {

	public float kCoinPack1Count = 1000f;
	public float kCoinPack2Count = 3000f;
	public float kCoinPack3Count = 10000f;

	public int kHeartCost = 200;
	public int kBombCost = 100;
	public int kShieldCost = 150;
	public int kBoostCost = 150;

	public int kHeartCount = 1;
	public int kBombCount = 1;
	public int kShieldCount = 1;
	public int kBoostCount = 1;

	public static float coinPack1Count;
	public static float coinPack2Count;
	public static float coinPack3Count;

	public static int heartCost;
	public static int bombCost;
	public static int shieldCost;
	public static int boostCost;

	public static int heartCount;
	public static int bombCount;
	public static int shieldCount;
	public static int boostCount;

	void Awake() {
		coinPack1Count = kCoinPack1Count;
		coinPack2Count = kCoinPack2Count;
		coinPack3Count = kCoinPack3Count;

		heartCost = kHeartCost;
		bombCost = kBombCost;
		shieldCost = kShieldCost;
		boostCost = kBoostCost;

		heartCount = kHeartCount;
		bombCount = kBombCount;
		shieldCount = kShieldCount;
		boostCount = kBoostCount;
	}

	/// <summary>
	/// Coins granted by a coin pack; remove-ads grants none.
	/// </summary>
	public static float GetBillingCount(BillingManager.BillingType type) {
		switch(type) {
			case BillingManager.BillingType.COIN_PACK_1:
				return coinPack1Count;

			case BillingManager.BillingType.COIN_PACK_2:
				return coinPack2Count;

			case BillingManager.BillingType.COIN_PACK_3:
				return coinPack3Count;
		}

		return 0;
	}

	/// <summary>
	/// Coins one purchase costs; types the shop does not sell cost nothing.
	/// </summary>
	public static int GetCollectionBuyCost(Shop.CollectionType type) {
		switch(type) {
			case Shop.CollectionType.HEART:
				return heartCost;

			case Shop.CollectionType.BOMB:
				return bombCost;

			case Shop.CollectionType.SHIELD:
				return shieldCost;

			case Shop.CollectionType.BOOST:
				return boostCost;
		}

		return 0;
	}

	/// <summary>
	/// Items one purchase grants.
	/// </summary>
	public static int GetCollectionBuyCount(Shop.CollectionType type) {
		switch(type) {
			case Shop.CollectionType.HEART:
				return heartCount;

			case Shop.CollectionType.BOMB:
				return bombCount;

			case Shop.CollectionType.SHIELD:
				return shieldCount;

			case Shop.CollectionType.BOOST:
				return boostCount;
		}

		return 0;
	}
}
