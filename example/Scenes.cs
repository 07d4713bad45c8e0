// The host's part that Unity's editor files would be: the Intro, Splash and Main scenes with their prefabs and assets.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's three scenes in code. Register ties each name to a builder, and each builder
/// creates its scene's root objects, components, prefabs, assets and button wiring in one pass.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Intro", BuildIntro);
        Host.RegisterScene("Splash", BuildSplash);
        Host.RegisterScene("Main", BuildMain);
    }

    // A scene root when parent is null, else a child at the local position.
    static GameObject Child(Transform parent, string name, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position so that localPosition is relative to it; passing
        // false keeps the local values rather than the world ones.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        // Inactive objects are built fully and only then switched off.
        if (!active) go.SetActive(false);
        return go;
    }

    // Nested children by a path of names, e.g. "AnimationHolder/Dialog".
    static Transform Nest(Transform parent, string path)
    {
        // Each name reuses an existing child or creates one, so paths sharing a prefix share
        // objects. "Earning/Progress/Progress" gives Earning, a Progress below it and a second
        // Progress below that, because Find looks only at direct children.
        foreach (string name in path.Split('/')) parent = parent.Find(name) ?? Child(parent, name).transform;
        return parent;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static Text Label(Transform parent, string name, string text = "", bool active = true)
    {
        // The object is created with the given active state before the text is set; the text
        // defaults to empty.
        Text label = Add<Text>(Child(parent, name, 0, 0, active));
        label.text = text;
        return label;
    }

    static Image Img(Transform parent, string name, bool active = true) { return Add<Image>(Child(parent, name, 0, 0, active)); }

    // A UI button (Image + Button) with the listeners that the editor would wire.
    static Button Btn(Transform parent, string name, params UnityAction[] onClick)
    {
        GameObject go = Child(parent, name);
        Add<Image>(go);
        Button button = Add<Button>(go);
        // Listeners are added, and so run, in the order given.
        foreach (UnityAction call in onClick) button.onClick.AddListener(call);
        return button;
    }

    // A button that opens a dialog: activate it, then its ShowDialog.
    static void Opens(Button button, GameObject dialog, UnityAction show)
    {
        // These listeners come after any added by Btn and run in order, so the dialog is already
        // active when its show method runs.
        button.onClick.AddListener(() => dialog.SetActive(true));
        button.onClick.AddListener(show);
    }

    /// <summary>
    /// Each sprite carries only a name, made distinct per world and index so sprites can be told
    /// apart.
    /// </summary>
    static Sprite Blank(string name) { return new Sprite { name = name }; }

    static void BuildIntro()
    {
        StartInterstitialIntro intro = Add<StartInterstitialIntro>(Child(null, "Intro"));
        intro.progressBar = Img(intro.transform, "ProgressBar");
        // The progress bar starts empty and the black background starts hidden.
        intro.progressBar.fillAmount = 0;
        intro.blackBg = Img(intro.transform, "BlackBg");
        intro.blackBg.enabled = false;
        Add<StartInterstitial>(Child(null, "StartInterstitial"));
        AdsManager ads = Add<AdsManager>(Child(null, "AdsManager"));
        ads.adMobAppID = "app-id";
        ads.startInterstitalAdMobId = "start-interstitial";
        ads.interstitialAdMobId = "interstitial";
        ads.rewardedAdMobId = "rewarded";
        Add<GlobalVariables>(Child(null, "GlobalVariables"));
    }

    static void BuildSplash()
    {
        GameObject splash = Child(null, "Splash");
        Add<SplashLoading>(splash);
        // The fade image starts fully transparent (alpha 0).
        Img(splash.transform, "Fade").color = new Color(0, 0, 0, 0);
    }

    static WorldData World(string name, bool locked, GameObject planePrefab, GameObject flyPrefab, GameObject planeItem, GameObject airlineItem)
    {
        // Host.Asset receives the asset name and a callback that fills in every field of the
        // world.
        return Host.Asset<WorldData>(name, w =>
        {
            w.locked = locked;
            // Locked worlds cost "1000000" and unlocked ones "0", stored as text.
            w.priceToUnlock = locked ? "1000000" : "0";
            w.currencySprite = Blank(name + "/Currency");
            w.planePrefab = planePrefab;
            w.flyPlanePrefab = flyPrefab;
            w.airplanePriceIncreaseRate = 10;
            w.defaultGoalSprite = Blank(name + "/Goal");
            w.defaultEmptySlotSprite = Blank(name + "/EmptySlot");
            w.defaultFullSlotSprite = Blank(name + "/FullSlot");
            w.planeShopItemPrefab = planeItem;
            w.airlineShopItemPrefab = airlineItem;
            w.BASE_PRICE = 50;
            w.experienceEarningMultiplier = 1;
            // A world starts with 4 parking places and 2 slots. The maxima of 12 and 10 match the
            // 12 Place and 10 Slot objects that BuildMain creates.
            w.startingParkingPlaces = 4;
            w.startingSlots = 2;
            w.maxNumberOfParkingPlaces = 12;
            w.maxNumerOfSlots = 10;
            w.planesData = new List<PlaneData>();
            long earnings = 10;
            // Earnings triple per level: level 1 earns 10, level 2 earns 30 and level 3 earns 90,
            // up to level 10 at 10·3⁹ = 196830. The multiply after the last pass is not used.
            for (int i = 0; i < 10; i++, earnings *= 3)
            {
                w.planesData.Add(new PlaneData
                {
                    level = i + 1, activeSprite = Blank(name + "/Plane" + (i + 1)), topSprite = Blank(name + "/PlaneTop" + (i + 1)),
                    earnings = earnings, speed = 1,
                });
            }
            // Airline and discount items of the same level share a price: 10, 50 and 200.
            ulong[] prices = { 10, 50, 200 };
            w.airlineItems = new List<AirlineItemData>();
            w.discountItems = new List<DiscountItemData>();
            for (int i = 0; i < 3; i++)
            {
                // Airline level n adds 10·n percent to earnings, so level 3 adds 30%.
                w.airlineItems.Add(new AirlineItemData
                {
                    level = i + 1, icon = Blank(name + "/Airline" + (i + 1)), goalSprite = Blank(name + "/AirlineGoal" + (i + 1)),
                    emptySlotSprite = Blank(name + "/AirlineEmptySlot" + (i + 1)), fullSlotSprite = Blank(name + "/AirlineFullSlot" + (i + 1)),
                    price = prices[i], description = "Airline " + (i + 1) + ": +" + 10 * (i + 1) + "% earnings", earningIncreasePercentage = 10 * (i + 1),
                });
                // Discount level n cuts plane prices by 5·n percent, so level 3 cuts 15%.
                w.discountItems.Add(new DiscountItemData
                {
                    level = i + 1, icon = Blank(name + "/Discount" + (i + 1)), price = prices[i],
                    description = "Discount " + (i + 1) + ": -" + 5 * (i + 1) + "% plane prices", discountPercentage = 5 * (i + 1),
                });
            }
        });
    }

    static void BuildMain()
    {
        // Prefabs, as their files hold them.
        GameObject planePrefab = Host.Prefab("Plane");
        Add<Plane>(planePrefab);
        // The plane prefab draws at sorting order 2 and is hit-tested through its 2D box collider.
        Add<SpriteRenderer>(planePrefab).sortingOrder = 2;
        Add<BoxCollider2D>(planePrefab);
        Add<Animator>(planePrefab);

        GameObject flyPrefab = Host.Prefab("FlyPlane");
        Add<Animator>(flyPrefab).clipLength = 10;
        // The fly prefab's Animator sits on the root, while FlyPlane, its renderer and its
        // collider sit on a child named "Plane" that has the children "Normal" and "2XSpeed".
        GameObject fly = Child(flyPrefab.transform, "Plane");
        Add<FlyPlane>(fly);
        Add<SpriteRenderer>(fly);
        Add<BoxCollider2D>(fly);
        Child(fly.transform, "Normal");
        Child(fly.transform, "2XSpeed");

        GameObject planeItem = Host.Prefab("PlaneItem");
        Add<PlaneItem>(planeItem);
        // Lock is a child of PlaneIcon, not of the item root.
        Child(Img(planeItem.transform, "PlaneIcon").transform, "Lock");
        Transform itemBuy = Btn(planeItem.transform, "BuyBtn").transform;
        Label(itemBuy, "Text");
        Img(itemBuy, "Currency");
        // VideoLock and BuyBtnLocked start hidden inside the buy button.
        Child(itemBuy, "VideoLock", active: false);
        Child(itemBuy, "BuyBtnLocked", active: false);
        // Each bar's Image sits three levels down, under Earning/Progress/Progress and
        // Speed/Progress/Progress.
        Img(Nest(planeItem.transform, "Earning/Progress/Progress"), "Image");
        Img(Nest(planeItem.transform, "Speed/Progress/Progress"), "Image");

        GameObject airlineItem = Host.Prefab("AirlineItem");
        Add<AirlineItem>(airlineItem);
        Transform airlineBuy = Btn(airlineItem.transform, "BuyBtn").transform;
        Img(airlineBuy, "Image");
        Label(airlineBuy, "Text");
        Img(airlineItem.transform, "AirlineIcon");
        Label(airlineItem.transform, "Description");

        GameObject particleExp = Host.Prefab("ParticleExp");
        Add<ParticleExp>(particleExp);
        Add<SpriteRenderer>(particleExp);

        // Assets.
        WorldData world1 = World("World1", false, planePrefab, flyPrefab, planeItem, airlineItem);
        // Both worlds share the same prefabs; only World2 is locked.
        WorldData world2 = World("World2", true, planePrefab, flyPrefab, planeItem, airlineItem);
        GlobalData globalData = Host.Asset<GlobalData>("GlobalData", g =>
        {
            // There are four level-up rewards, each of a different type. The parking-place reward
            // targets World2 and the others target World1.
            g.rewards = new List<LevelUpReward>
            {
                new LevelUpReward { type = LevelUpRewardType.ParkingPlace, worldForPlaceAndParking = world2 },
                new LevelUpReward { type = LevelUpRewardType.Slot, worldForPlaceAndParking = world1 },
                new LevelUpReward { type = LevelUpRewardType.ParkingAndSlot, worldForPlaceAndParking = world1 },
                new LevelUpReward { type = LevelUpRewardType.Currency, worldForPlaceAndParking = world1 },
            };
            g.currencyAmount = 5000;
            g.offlineEarningPercent = 30;
        });

        // Scene roots, in order: GameManager's Start must run first.
        GameObject gmObject = Child(null, "GameManager");
        GameManager gm = Add<GameManager>(gmObject);
        // SoundManager and its AudioSource share the GameManager object.
        SoundManager sound = Add<SoundManager>(gmObject);
        sound.audioSource = Add<AudioSource>(gmObject);
        sound.others = new AudioClip[8];
        // Eight clips are made, one for each index 0–7, each named after the SoundManager.Others
        // value cast from that index.
        for (int i = 0; i < 8; i++) sound.others[i] = new AudioClip { name = ((SoundManager.Others)i).ToString() };

        Add<Camera>(Child(null, "Main Camera"));

        Transform worlds = Child(null, "Worlds").transform;
        gm.worlds = new List<WorldGameObjectAndData>
        {
            new WorldGameObjectAndData { worldGameObject = Child(worlds, "World1"), data = world1 },
            new WorldGameObjectAndData { worldGameObject = Child(worlds, "World2"), data = world2 },
        };
        // Index 0 selects World1, the unlocked world.
        gm.currentWorld = 0;
        gm.globalData = globalData;

        GameObject parking = Child(null, "Parking", 0, -1);
        gm.parkingManager = Add<ParkingManager>(parking);
        // placeSize 1.5 equals the spacing of the places below.
        gm.parkingManager.placeSize = 1.5f;
        for (int i = 0; i < 12; i++)
        {
            // Places fill a 4-column grid from the parking origin. x = -2.25 + 1.5·(i % 4) gives
            // -2.25, -0.75, 0.75 and 2.25, and y = -1.5·(i / 4) gives the rows 0, -1.5 and -3, so
            // Place5 sits at (-0.75, -1.5). All start inactive, each with an inactive Highlight
            // child.
            GameObject place = Child(parking.transform, "Place" + i, -2.25f + 1.5f * (i % 4), -1.5f * (i / 4), false);
            Add<ParkingPlace>(place);
            Child(place.transform, "Highlight", active: false);
        }

        GameObject track = Child(null, "Track", 0, 3);
        RunSlotManager slots = gm.slotManager = Add<RunSlotManager>(track);
        for (int i = 0; i < 10; i++)
        {
            // Slots run rightward one unit apart from the track origin and all start inactive.
            GameObject slot = Child(track.transform, "Slot" + i, i * 1.0f, 0, false);
            Add<RunSlot>(slot);
            Add<SpriteRenderer>(slot);
        }

        GameObject goal = Child(null, "Goal", -3, 3);
        // The goal is tagged "FinishGoal", and its renderer and particle system are handed to the
        // slot manager.
        goal.tag = "FinishGoal";
        slots.goal = Add<SpriteRenderer>(goal);
        Add<Animator>(goal);
        Add<BoxCollider2D>(goal);
        slots.startParticle = Add<ParticleSystem>(goal);

        // The bin, the "Instantiated" root and the inactive coin effect are all handed to
        // GameManager.
        gm.deleteBin = Child(null, "Bin", 3, -6);
        Add<SpriteRenderer>(gm.deleteBin);
        gm.instantiated = Child(null, "Instantiated");
        gm.coinEffect = Child(null, "CoinEffect", active: false);
        Add<SpriteRenderer>(gm.coinEffect);
        gm.particleExpPrefab = particleExp;

        Transform canvas = Child(null, "Canvas").transform;
        Child(canvas, "BotLimit", 0, -7);
        Transform top = Child(canvas, "TopUI").transform;
        PlayerLevel level = gm.playerLevel = Add<PlayerLevel>(Child(top, "PlayerLevel"));
        level.levelTxt = Label(level.transform, "LevelText");
        level.levelProgress = Img(level.transform, "Level");
        Text coins = Label(top, "Coins");
        // Index 0 is coins and index 1 the special currency. The coin label also gets a
        // TextWithIcon with an Icon child and isLeft set.
        Add<CurrencyBallance>(coins.gameObject).currencyIndex = 0;
        TextWithIcon coinIcon = Add<TextWithIcon>(coins.gameObject);
        coinIcon.icon = Child(coins.transform, "Icon");
        coinIcon.text = coins;
        coinIcon.isLeft = true;
        Add<CurrencyBallance>(Label(top, "Special").gameObject).currencyIndex = 1;
        gm.earningSpeedText = Label(top, "EarningSpeed");

        Button speedBtn = Btn(canvas, "SpeedBtn");
        SpeedButton speed = slots.speedBtn = Add<SpeedButton>(speedBtn.gameObject);
        speed.speedIcon = Child(speedBtn.transform, "Icon");
        speed.speedTimeTxt = Label(speedBtn.transform, "Time");
        // BuyPlaneClick is the buy button's only listener, and GameManager keeps the Price label
        // that sits inside that button.
        gm.buyPrice = Label(Btn(canvas, "BuyBtn", gm.BuyPlaneClick).transform, "Price");
        // These three buttons get their listeners later, through Opens.
        Button shopBtn = Btn(canvas, "ShopBtn"), exchangeBtn = Btn(canvas, "ExchangeBtn"), careerBtn = Btn(canvas, "CareerBtn");

        GuideManager guide = gm.guideManager = Add<GuideManager>(Child(canvas, "Guide"));
        // The four guide Animators start on inactive objects.
        guide.buyGuide = Add<Animator>(Child(guide.transform, "BuyGuide", active: false));
        guide.mergeGuide = Add<Animator>(Child(guide.transform, "MergeGuide", active: false));
        guide.startGuide = Add<Animator>(Child(guide.transform, "StartGuide", active: false));
        guide.returnGuide = Add<Animator>(Child(guide.transform, "ReturnGuide", active: false));

        ShopDialog shop = Add<ShopDialog>(Child(canvas, "ShopDialog", active: false));
        Transform shopDialog = Nest(shop.transform, "AnimationHolder/Dialog");
        // The tab component lives on the nested Dialog, and the Planes and Others pages are its
        // children.
        TabBehaviour shopTab = shop.tab = Add<TabBehaviour>(shopDialog.gameObject);
        GameObject planesPage = Child(shopDialog, "Planes"), othersPage = Child(shopDialog, "Others");
        // Each page gets a Viewport/Content path, with a RectTransform on Content.
        Add<RectTransform>(Nest(planesPage.transform, "Viewport/Content").gameObject);
        Add<RectTransform>(Nest(othersPage.transform, "Viewport/Content").gameObject);
        // Page order matches the tab buttons: 0 is Planes and 1 is Others.
        shopTab.pages = new[] { planesPage, othersPage };
        Btn(shopDialog, "PlanesTab", () => shopTab.SetCurrentTab(0));
        Btn(shopDialog, "OthersTab", () => shopTab.SetCurrentTab(1));
        Btn(shopDialog, "CloseBtn", gm.CloseDialog);
        GameObject watchVideo = shop.watchvideoPopUp = Child(shop.transform, "WatchVideo", active: false);
        Transform watchDialog = Nest(watchVideo.transform, "AnimationHolder/Dialog");
        // YesBtn gets no listener here.
        Btn(watchDialog, "YesBtn");
        // The No and Ok buttons only hide their own popup.
        Btn(watchDialog, "NoBtn", () => watchVideo.SetActive(false));
        GameObject notReady = shop.videoNetReadyPopUp = Child(shop.transform, "VideoNotReady", active: false);
        Btn(notReady.transform, "OkBtn", () => notReady.SetActive(false));
        Opens(shopBtn, shop.gameObject, shop.ShowDialog);

        SpeedX2Dialog speedDialog = Add<SpeedX2Dialog>(Child(canvas, "SpeedX2Dialog", active: false));
        Transform sd = Child(speedDialog.transform, "Dialog").transform;
        speedDialog.timer = Label(sd, "Timer");
        speedDialog.progress = Img(sd, "Progress");
        // BuySpeedX2 is wired on the dialog's button; the speed button on the canvas opens the
        // dialog through Opens.
        Btn(sd, "BuyBtn", speedDialog.BuySpeedX2);
        Btn(sd, "CloseBtn", gm.CloseDialog);
        Opens(speedBtn, speedDialog.gameObject, speedDialog.ShowDialog);

        ExchangeSpeedDialog exchange = Add<ExchangeSpeedDialog>(Child(canvas, "ExchangeDialog", active: false));
        Transform ed = Child(exchange.transform, "Dialog").transform;
        exchange.valueTxt = Label(ed, "Value");
        exchange.conversionRateTxt = Label(ed, "Rate");
        exchange.amountInput = Add<InputField>(Child(ed, "Amount"));
        // The listener drops the new text and calls OnValueChanged with no argument.
        exchange.amountInput.onValueChanged.AddListener(_ => exchange.OnValueChanged());
        Btn(ed, "ExchangeBtn", exchange.ExchangeClick);
        Btn(ed, "MaxBtn", exchange.Max);
        Btn(ed, "MinBtn", exchange.Min);
        Btn(ed, "CloseBtn", gm.CloseDialog);
        Opens(exchangeBtn, exchange.gameObject, exchange.ShowDialog);

        CareerDialog career = Add<CareerDialog>(Child(canvas, "CareerDialog", active: false));
        Transform cd = Child(career.transform, "Dialog").transform;
        TabBehaviour careerTab = career.tab = Add<TabBehaviour>(cd.gameObject);
        GameObject stats = Child(cd, "Stats"), achievements = Child(cd, "Achievements");
        careerTab.pages = new[] { stats, achievements };
        // The Stats page holds StatsInfo and the four objects it fills.
        StatsInfo info = career.statsInfo = Add<StatsInfo>(stats);
        info.unlockedPlane = Img(stats.transform, "Plane");
        info.levelTxt = Label(stats.transform, "Level");
        info.earningPerSecondTxt = Label(stats.transform, "EarningPerSecond");
        info.totalEarningTxt = Label(stats.transform, "TotalEarning");
        Btn(cd, "StatsTab", () => careerTab.SetCurrentTab(0));
        Btn(cd, "AchievementsTab", () => careerTab.SetCurrentTab(1));
        Btn(cd, "CloseBtn", gm.CloseDialog);
        Opens(careerBtn, career.gameObject, career.ShowDialog);

        MergePlanePopUp merge = gm.mergePlanePopUp = Add<MergePlanePopUp>(Child(canvas, "MergePopup", active: false));
        merge.left = Img(merge.transform, "Left");
        merge.right = Img(merge.transform, "Right");
        merge.center = Img(merge.transform, "Center");
        merge.hide = Img(merge.transform, "Hide");
        Btn(merge.transform, "OkBtn", gm.CloseDialog);

        LevelUpBonus bonus = gm.levelUpBonus = Add<LevelUpBonus>(Child(canvas, "LevelUpPopup", active: false));
        bonus.parkItem = Child(bonus.transform, "ParkItem");
        bonus.airlineItem = Child(bonus.transform, "AirlineItem");
        bonus.coinItem = Child(bonus.transform, "CoinItem");
        bonus.levelTxt = Label(bonus.transform, "Level");
        bonus.coinTxt = Label(bonus.coinItem.transform, "Value");
        Btn(bonus.transform, "ClaimBtn", bonus.ClaimClick);

        OfflineEarning offline = gm.offlineEarning = Add<OfflineEarning>(Child(canvas, "OfflinePopup", active: false));
        offline.valueTxt = Add<TrimNumberText>(Child(offline.transform, "Value"));
        Btn(offline.transform, "ClaimBtn", offline.ClaimClick);

        Toast toast = Add<Toast>(Child(canvas, "Toast"));
        // The Toast object stays active while its Message label starts hidden.
        toast.messageText = Label(toast.transform, "Message", active: false);
        FakeLoading fake = Add<FakeLoading>(Child(canvas, "FakeLoading"));
        // The FakeLoading object stays active while its Cover starts hidden.
        fake.cover = Child(fake.transform, "Cover", active: false);

        // Five dialogs are handed to GameManager; the level-up and offline popups are not among
        // them.
        gm.dialogs = new[] { shop.gameObject, speedDialog.gameObject, exchange.gameObject, career.gameObject, merge.gameObject };
    }
}
