using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    public static PurchaseManager instance;

    public static string coinPack1At099_1000coins =
        "basic_pack"; //price 0.99$ :reward 1000 coins
    public static string coinPack2At499_5300coins =
        "starter_pack";//price 4.99$ :reward 5300 coins
    public static string coinPack3At1999_23000coins =
        "mega_pack";//price 19.99$ :reward 23000 coins
    public static string coinPack4At4999_62500coins =
        "ultra_pack";//price 49.99$ :reward 62500 coins

    private static IStoreController
        m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider
        m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    static Action<bool> acv;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            if (m_StoreController == null)
            {
                instance = this;
                    // First, configure and initialize the Unity Purchasing environment.
                    // Continue now with the normal initialization of Unity Purchasing
                InitializePurchasing();
            }

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }


    // Initialize Unity Purchasing Asset
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            return;
        }
        
        ConfigurationBuilder builder =
            ConfigurationBuilder.Instance(StandardPurchasingModule
                .Instance()); //important for editor build

        builder.AddProduct(coinPack1At099_1000coins,
            ProductType.Consumable);
        builder.AddProduct(coinPack2At499_5300coins,
            ProductType.Consumable);
        builder.AddProduct(coinPack3At1999_23000coins,
            ProductType.Consumable);
        builder.AddProduct(coinPack4At4999_62500coins,
            ProductType.Consumable);
        
        UnityPurchasing.Initialize(this, builder);
        
    }


    // check if unity purchasing is initializes, returns True when it has
    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void PuchaseCoinPack1At099() //call this when the purchase button is clicked
    {
        BuyProductID(coinPack1At099_1000coins);
    }

    public void PuchaseCoinPack2At499() //call this when the purchase button is clicked
    {
        BuyProductID(coinPack2At499_5300coins);
    }

    public void PuchaseCoinPack3At1999() //call this when the purchase button is clicked
    {
        BuyProductID(coinPack3At1999_23000coins);
    }

    public void PuchaseCoinPack4At4999() //call this when the purchase button is clicked
    {
        BuyProductID(coinPack4At4999_62500coins);
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);


            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'",
                    product.definition.id)); // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log(
                    "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result +
                          ". If no further messages, no purchases available to restore.");
            });
            
        
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //
    // --- IStoreListener
    //


    //called when Unity IAP is ready to make purchases
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        Debug.Log("OnInitialized: PASS");
        
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        GameManager.instance.SetProductData();
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    // Called when a purchase completes.
    //
    // May be called at any time after OnInitialized().
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, coinPack1At099_1000coins, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameDataManager.instance.gameData.totalCoins +=
                1000; //update in json table to the purchasing item
            StartCoroutine(GameDataManager.instance.SaveGameDataLocal());
            GameManager.instance.UpdateTotalCoinsInMenu(GameDataManager.instance.gameData.totalCoins);
            AnalyticsManager.LogEvent("IAP_Pack_1_Success");
        }      
        
        else if
            (String.Equals(args.purchasedProduct.definition.id, coinPack2At499_5300coins, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameDataManager.instance.gameData.totalCoins +=
                5300; //update in json table to the purchasing item
            StartCoroutine(GameDataManager.instance.SaveGameDataLocal());
            
            GameManager.instance.UpdateTotalCoinsInMenu(GameDataManager.instance.gameData.totalCoins);
            AnalyticsManager.LogEvent("IAP_Pack_2_Success");
        }
        
        else if
            (String.Equals(args.purchasedProduct.definition.id, coinPack3At1999_23000coins, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameDataManager.instance.gameData.totalCoins +=
                23000; //update in json table to the purchasing item
            StartCoroutine(GameDataManager.instance.SaveGameDataLocal());
            
            GameManager.instance.UpdateTotalCoinsInMenu(GameDataManager.instance.gameData.totalCoins);
            AnalyticsManager.LogEvent("IAP_Pack_3_Success");
        }
        
        else if
            (String.Equals(args.purchasedProduct.definition.id, coinPack4At4999_62500coins, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameDataManager.instance.gameData.totalCoins +=
                62500; //update in json table to the purchasing item
            StartCoroutine(GameDataManager.instance.SaveGameDataLocal());
            
            GameManager.instance.UpdateTotalCoinsInMenu(GameDataManager.instance.gameData.totalCoins);
            AnalyticsManager.LogEvent("IAP_Pack_4_Success");
        }
        
        
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'",
                args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    public static string GetLocalizedPrice(string id)
    {
        return m_StoreController.products.WithID(id).metadata.localizedPriceString;
    }
    
    public static string GetLocalizedDescription(string id)
    {
        return m_StoreController.products.WithID(id).metadata.localizedDescription;
    }
}
