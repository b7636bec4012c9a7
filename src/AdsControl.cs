/*
 * Shows an ad when the ad service reports one ready, and grants rewardDiamond diamonds through
 * MainGameController's AddDiamondAni only when the result is Finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// 广告
/// </summary>
public class AdsControl : Singleton<AdsControl> {
    /// <summary>
    /// 看完广告奖励的钻石数
    /// </summary>
    public const int rewardDiamond = 10;

    public bool isReady {
        get {
            return Advertisement.IsReady();
        }
    }

    void Awake() {
        // Registers as the singleton, not kept across scene loads and not created on demand.
        Init(this, false, false);
    }

    public void ShowAd() {
        if (!isReady) {
            return;
        }
        Advertisement.Show(new ShowOptions { resultCallback = HandleShowResult });
    }

    void HandleShowResult(ShowResult result) {
        if (result == ShowResult.Finished) {
            Singleton<MainGameController>.Instance.AddDiamondAni(rewardDiamond, 0);
        }
    }
}
