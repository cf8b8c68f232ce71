// Stand-ins for the Android plugin's ads, analytics, billing and dialogs: they reach no service, print one
// line for each thing they are asked to do, and keep only the state that their answers need.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One T on its own GameObject, kept across level loads.</summary>
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }
}

public enum GADBannerSize
{
    SMART_BANNER
}

public class GoogleMobileAdBanner
{
    public event Action<GoogleMobileAdBanner> OnLoadedAction = delegate { };

    internal void Loaded()
    {
        Console.WriteLine("[ads] banner loaded");
        OnLoadedAction(this);
    }

    public void Show()
    {
        Console.WriteLine("[ads] banner shown");
    }

    public void Hide()
    {
        Console.WriteLine("[ads] banner hidden");
    }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    readonly List<GoogleMobileAdBanner> loading = new List<GoogleMobileAdBanner>();
    bool interstitialLoaded;

    public void Init(string bannersUnitId)
    {
        Console.WriteLine("[ads] init " + bannersUnitId);
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Console.WriteLine("[ads] banner created at " + anchor);
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner();
        loading.Add(banner);
        return banner;
    }

    /// <summary>Banners created since the last frame load now.</summary>
    void Update()
    {
        GoogleMobileAdBanner[] loaded = loading.ToArray();
        loading.Clear();
        foreach (GoogleMobileAdBanner banner in loaded)
            banner.Loaded();
    }

    public void SetInterstisialsUnitID(string interstisialsUnitId)
    {
        Console.WriteLine("[ads] interstitial unit " + interstisialsUnitId);
    }

    public void LoadInterstitialAd()
    {
        interstitialLoaded = true;
        Console.WriteLine("[ads] interstitial loaded");
    }

    public void ShowInterstitialAd()
    {
        Console.WriteLine(interstitialLoaded ? "[ads] interstitial shown" : "[ads] no interstitial loaded");
        interstitialLoaded = false;
    }
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public void SendView(string view)
    {
        Console.WriteLine("[analytics] view " + view);
    }

    public void SendEvent(string category, string action, string label)
    {
        Console.WriteLine("[analytics] " + category + " / " + action + " / " + label);
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public bool isSuccess;
    public string message;
    public GooglePurchaseTemplate purchase;

    internal BillingResult(bool isSuccess, string message, string sku = null)
    {
        this.isSuccess = isSuccess;
        this.message = message;
        purchase = new GooglePurchaseTemplate { SKU = sku };
        Console.WriteLine("[billing] " + message + (sku == null ? "" : ": " + sku));
    }
}

public class AndroidInventory
{
    internal readonly HashSet<string> owned = new HashSet<string>();

    public bool IsProductPurchased(string SKU)
    {
        return owned.Contains(SKU);
    }
}

/// <summary>Nothing is paid here: a purchase fails unless a test's own call marked that SKU paid.</summary>
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    static readonly HashSet<string> paid = new HashSet<string>();

    public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
    public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
    public static event Action<BillingResult> ActionProductPurchased = delegate { };
    public static event Action<BillingResult> ActionProductConsumed = delegate { };

    public AndroidInventory Inventory = new AndroidInventory();

    internal static void MarkPaidForTest(string SKU)
    {
        paid.Add(SKU);
    }

    public void LoadStore()
    {
        ActionBillingSetupFinished(new BillingResult(true, "store connected"));
    }

    public void RetrieveProducDetails()
    {
        ActionRetrieveProducsFinished(new BillingResult(true, "products retrieved"));
    }

    public void Purchase(string SKU)
    {
        // No store is reached, unlike Google Play: each mark pays for one purchase only, since
        // Remove takes it away, so buying the same SKU again fails until it is marked again.
        if (!paid.Remove(SKU))
        {
            ActionProductPurchased(new BillingResult(false, "not paid", SKU));
            return;
        }
        Inventory.owned.Add(SKU);
        ActionProductPurchased(new BillingResult(true, "purchased", SKU));
    }

    public void Consume(string SKU)
    {
        bool owned = Inventory.owned.Remove(SKU);
        ActionProductConsumed(new BillingResult(owned, owned ? "consumed" : "not owned", SKU));
    }
}

public static class AndroidMessage
{
    public static void Create(string title, string message)
    {
        Console.WriteLine("[dialog] " + title + ": " + message);
    }
}

public enum AndroidDialogResult
{
    RATED,
    REMIND,
    DECLINED
}

/// <summary>The answer comes back as a native dialog's does: a message to this object naming the button.</summary>
public class AndroidRateUsPopUp : MonoBehaviour
{
    public event Action<AndroidDialogResult> ActionComplete = delegate { };

    public static AndroidRateUsPopUp Create(string title, string message, string url)
    {
        Console.WriteLine("[dialog] " + title + ": " + message + " (" + url + ")");
        return new GameObject("RatePopUp").AddComponent<AndroidRateUsPopUp>();
    }

    void OnRatePopUpCallBack(string button)
    {
        ActionComplete((AndroidDialogResult)Enum.Parse(typeof(AndroidDialogResult), button));
        Destroy(gameObject);
    }
}
