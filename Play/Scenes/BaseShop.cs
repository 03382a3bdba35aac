// The base's shop and ads: the in-app shop window (IAPShopWindow) with its categories, its rows (a
// purchase button each, the token rows with their 12 and 20 offers, an info button that opens a
// pack's preview), scroll down and close, opened by its tab, the premium mode button and the
// promotion; the plane shop at the stand, where a premium plane is bought in the store; the
// rewarded video button with its icon, its confirm window and the info windows of its reward.
using System.Linq;
using UnityEngine;

public static partial class SceneTable
{
    static partial void BaseShop(GameObject root, BaseMenu menu)
    {
        GameObject shopWnd = BaseWnd("ShopWindow", root);
        IAPShopWindow shop = Add<IAPShopWindow>(shopWnd);
        shop.itemTemplate = ShopRow("ShopItem", shopWnd, true).gameObject;
        IAP_click_Purchase multi = ShopRow("ShopItemMulti", shopWnd, true);
        multi.otherMultiPurchase = new[] { ShopRow("ShopItemMore_0", multi.gameObject, false), ShopRow("ShopItemMore_1", multi.gameObject, false) };
        shop.itemTemplateMulti = multi.gameObject;
        IAPBoosterTokenItem pack = Add<IAPBoosterTokenItem>(Obj("ShopPackItem", shopWnd));
        pack.textName = Text("ShopPackItemName", pack.gameObject);
        pack.textDescription = Text("ShopPackItemDescription", pack.gameObject);
        pack.icon = Add<MeshRenderer>(pack.gameObject);
        shop.boosterTokenTemplate = pack.gameObject;
        shop.noMorePlanesInfo = Label("ShopNoMorePlanes", shopWnd, "tIAPNoMorePlanes").gameObject;
        shop.categoryButtons = new GameObject[5];
        for (int c = 1; c < 5; c++)
            shop.categoryButtons[c] = BaseCall("ShopCategory_" + (IAPShopWindow.eCategory)c, shopWnd, shopWnd, "OnSelectCategory", c.ToString());
        shop.selectCategoryButton = Obj("ShopCategorySelector", shopWnd);
        Add<MeshRenderer>(shop.selectCategoryButton);
        BaseCall("ShopClose", shopWnd, shopWnd, "OnClickClose");
        BaseCall("ShopScrollDown", shopWnd, shopWnd, "OnScrollDown");

        // Opened by its tab, the premium mode button (at gold and premium) and the promotion; the
        // shop is one of the windows that the tabs and the close button close.
        Add<ShowWhenUsingInApps>(BaseTab("ButtonShop", menu.controllerWindowMenuButtons.gameObject, shopWnd, null, null));
        BaseCall(null, BaseTab(null, menu.hideUtilsButtons[3], shopWnd, null, null), shopWnd, "OnSelectCategory", "2");
        BaseTab(null, menu.buttonPremiumStorePromo, shopWnd, null, null);
        GameObject[] windows = menu.allWIndowsHide.objectToHide.Append(shopWnd).ToArray();
        foreach (MUI_click_ShowHideObjects tab in root.GetComponentsInChildren<MUI_click_ShowHideObjects>(true))
            if (tab.objectToHide == null || tab.objectToHide.Length > 1) tab.objectToHide = windows;

        // The plane shop at the stand: the nation's planes for gold and its premium plane in the
        // store, with their price and the buy button; the planes tab leaves it for the planes
        // owned, the one just bought last.
        PlayerPlanes planes = Object.FindObjectOfType<PlayerPlanes>();
        planes.planeEN = planes.planeEN.Concat(BaseShopPlanes("Es__Tempest")).ToArray();
        planes.planeRUS = planes.planeRUS.Concat(BaseShopPlanes("Rs__La_5FN")).ToArray();
        planes.planeGER = planes.planeGER.Concat(BaseShopPlanes("Gs__Me262")).ToArray();
        GameObject planesWnd = planes.iapPrice.transform.parent.gameObject;
        GameObject planeShop = Obj("PlaneShopPanel", planesWnd, false);
        planes.tmP.transform.SetParent(planeShop.transform, false);
        planes.iapPrice.transform.SetParent(planeShop.transform, false);
        planes.iapPrice.textPrice = Text("PlaneIAPPriceText", planes.iapPrice.gameObject);
        BaseCall("BuyPlane", planeShop, planes.gameObject, "TryPurchasePlane");
        GameObject open = BaseShowHide("PlaneShop", planesWnd, null, planeShop);
        open.GetComponent<MUI_click_ShowHideObjects>().objectToHide = new GameObject[0];
        var start = Add<MUI_click_CallFunction_GameObject>(open);
        start.target = planes.gameObject;
        start.functionName = "StartPlaneShop";
        BaseCall(null, BaseShowHide(null, menu.menuButtonPlanes, planeShop, null), planes.gameObject, "EndPlaneShop");

        // The rewarded video button (its click offers the reward) and its confirm window.
        AdsRewardedVideoButton video = Add<AdsRewardedVideoButton>(Obj("VideoReward", root));
        Add<BoxCollider>(video.gameObject);
        video.rewardIcons = new Renderer[] { Add<MeshRenderer>(BaseCall("VideoRewardIcon", video.gameObject, video.gameObject, "OnClickVideoReward")) };
        video.rewardNames = new[] { Text("VideoRewardName", video.gameObject) };
        video.showObjects = new[] { video.gameObject };
        video.windowConfirm = Obj("VideoRewardWindow", root, false);
        video.confirmTitle = Text("VideoRewardTitle", video.windowConfirm);
        video.confirmDescription = Text("VideoRewardDescription", video.windowConfirm);
        video.confirmButton = BaseCall("VideoRewardWatch", video.windowConfirm, video.gameObject, "OnClickConfirmShowVideoReward");
        video.confirmButtonText = Text("VideoRewardWatchLabel", video.confirmButton);
        BaseCall(null, BaseShowHide("VideoRewardClose", video.windowConfirm, video.windowConfirm, null), video.gameObject, "OnClickCloseConfirmVideoReward");
        // Its info button opens the booster or token window of the reward offered; their close
        // buttons go back to the confirm window.
        video.confirmInfoButton = BaseCall("VideoRewardInfo", video.windowConfirm, video.gameObject, "OnClickShowInfoVideoReward");
        video.windowInfoBooster = root.transform.Find("BoosterWindow").gameObject;
        video.windowInfoToken = root.transform.Find("TokensWindow").gameObject;
        BaseClose("BoosterClose", video.windowInfoBooster, video.gameObject, "OnClickCloseWindowBooster");
        BaseClose("TokensClose", video.windowInfoToken, video.gameObject, "OnClickCloseWindowToken");
    }

    /// A shop row: its purchase button with the SKU's name, description, price and icon, and the
    /// info button that shows the row's pack in the shop; a row's extra offer shows only its price.
    static IAP_click_Purchase ShopRow(string name, GameObject parent, bool row)
    {
        IAP_click_Purchase buy = Add<IAP_click_Purchase>(Obj(name, parent));
        buy.textPrice = Text(name + "Price", buy.gameObject);
        if (!row) return buy;
        buy.textName = Text(name + "Name", buy.gameObject);
        buy.textDescription = Text(name + "Description", buy.gameObject);
        buy.icon = Add<MeshRenderer>(buy.gameObject);
        var info = Add<MUI_click_CallFunction_GameObject>(buy.infoButton = Obj(name + "Info", buy.gameObject));
        info.target = parent;
        info.functionName = "OnClickInfo";
        info.param = buy.gameObject;
        return buy;
    }
}
