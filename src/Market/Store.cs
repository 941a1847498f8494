/*
 * Acts as the single persistent shop for the game: it holds coin currencies and purchasable
 * tickets (cars, car upgrades, plain items), applies purchases through transaction objects, and
 * saves everything to a JSON file. Awake keeps the first instance alive across scenes and runs
 * Initialize, which merges all ticket arrays into one list and loads the save file. Start then
 * maps IAP tickets to Google Play product ids and initialises OpenIAB; once billing is reported as
 * supported, pending store purchases are granted and consumed. Every Buy hooks Save onto the
 * transaction's success, and the buy helpers also save right after calling Buy. Read and Save both
 * do nothing until Initialize has set the initialized flag.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OnePF;

namespace Market {
    public class Store : MonoBehaviour {

        /// <summary>
        /// Upgrade tickets; the same objects are also added to m_tickets, so they are reachable
        /// through FindTicket and are saved with the other tickets.
        /// </summary>
        [SerializeField]
        TicketCarUpgrade[] m_upgrades;

        [SerializeField]
        TicketCar[] m_cars;

        [SerializeField]
        protected string m_androidKey;

        [SerializeField]
        protected string m_iosKey;

        [SerializeField]
        protected string m_filePath;

        [SerializeField]
        protected string m_key;

        [SerializeField]
        Currency[] m_currencies;

        [SerializeField]
        Ticket[] m_items;

        /// <summary>
        /// Built in Initialize from m_items, then m_upgrades, then m_cars; lookups return the first
        /// Id match, so on duplicate Ids an item shadows a later upgrade or car. Null before
        /// Initialize runs.
        /// </summary>
        protected List<Ticket> m_tickets;
        /// <summary>
        /// Set to the current time in Initialize and then replaced by the saved value in Read; it
        /// is only written back in Save.
        /// </summary>
        DateTime m_rewardDate;
        bool m_initialized = false;
        bool m_isBillingInitialized = false;
        /// <summary>
        /// This and the id array below describe one pending product query; a new
        /// QueryProductDetails overwrites both before the earlier one answers.
        /// </summary>
        Action<SkuDetails[]> m_queryInventoryCallback;
        string[] m_queryInventoryProductIds;
        static Store s_instance = null;


        public event Action restoreTransactionSucceded;

        /// <summary>
        /// Waits one frame, then requests details for the three coin product ids and discards the
        /// result.
        /// </summary>
        IEnumerator InitializeProductDetails() {
            yield return null;
            string[] ids = {
                "coins1",
                "coins2",
                "coins3",
            };
            QueryProductDetails(ids,details => {});
        }

        /// <summary>
        /// Linear scan that returns the first upgrade matching both car and upgrade type, or null.
        /// </summary>
        public TicketCarUpgrade FindUpgradeTicket(ePlayerCarType car, eUpgradeType upgradeType) {
            foreach (TicketCarUpgrade up in m_upgrades) {
                if (up.upgradeType == upgradeType && up.carType == car) {
                    return up;
                }
            }
            return null;
        } public TicketCar FindCarTicket(ePlayerCarType carType) {
            // Returns the first car ticket with the given car type, or null when none matches.
            foreach (TicketCar inst in m_cars) {
                if (inst.carType == carType) {
                    return inst;
                }
            }
            return null;
        }
        /// <summary>
        /// Looks the coin up by the Id "coin", while the Coins property uses the first array entry;
        /// both refer to the same currency only when that one is listed first.
        /// </summary>
        public Currency FindCoin() {
            foreach (Currency c in m_currencies) {
                if (c.Id == "coin") {
                    return c;
                }
            }
            return null;
        }
        /// <summary>
        /// Runs on the shared Instance rather than this object. Buy already saves on success, and
        /// the extra Save plus the completeness check afterwards can also set the "unlockall"
        /// ticket.
        /// </summary>
        public void buyCar(TicketCar carTicket) {
            Currency c = Instance.FindCoin();
            TransactionCar t = new TransactionCar(carTicket, c);
            Instance.Buy(t);
            Instance.Save();
            Instance.checkAllTicketsPurchased();
        }
        public void buyCarUpgrade(TicketCarUpgrade upgradeTicket) {
            Currency c = Instance.FindCoin();
            TransactionUpgrade t = new TransactionUpgrade(upgradeTicket, c);
            Instance.Buy(t);
            Instance.Save();
            Instance.checkAllTicketsPurchased();
        }
        /// <summary>
        /// The caller's handler is attached before Buy adds the store's own handler, so it runs
        /// first; the Save after Buy does not wait for the purchase result.
        /// </summary>
        public void buyRemoveAds(TransactionHandler buySuccess) {            
            Ticket tick = FindTicket("removeads");
            TransactionRemoveAds t = new TransactionRemoveAds(tick, true);
            t.Success += buySuccess;
            Buy(t);
            Save();
        }
        /// <summary>
        /// Success handlers run in attach order: the caller's, then removeAds (so buying coins also
        /// marks ads as removed), then the Save that Buy adds.
        /// </summary>
        public void BuyCoins(string pTicketName, float pCoins, TransactionHandler buySuccess){
            Ticket tick = FindTicket (pTicketName);
            Currency c = FindCoin ();
            TransactionGiveCoins t = new TransactionGiveCoins (tick, c, pCoins);
            t.Success += buySuccess;
            t.Success += removeAds;
            Buy (t);
            Save ();
        }
        /// <summary>
        /// unlockAll is attached ahead of the caller's handler, so the caller already sees every
        /// car and upgrade unlocked.
        /// </summary>
        public void BuyUnlockAll(TransactionHandler buySuccess) {
            Ticket tick = FindTicket("unlockall");
            TransactionUnlockAll t = new TransactionUnlockAll(tick, true);
            t.Success += unlockAll;
            t.Success += buySuccess;
            Buy(t);
            Save();
        }
        /// <summary>
        /// Ignores its argument, which lets OnTransactionRestored call it with null. Level 3 is the
        /// same value checkAllTicketsPurchased counts as complete, and the "removeads" ticket must
        /// exist or this throws.
        /// </summary>
        void unlockAll(ITransaction transaction) {
            foreach (TicketCarUpgrade up in m_upgrades) {
                up.upgradeLevel = 3;
            }
            foreach (TicketCar car in m_cars) {
                car.Quantity = 1;
            }
            Ticket remove = FindTicket("removeads");
            remove.Quantity = 1;
            Save();
        }
        void removeAds(ITransaction transaction){
            Ticket remove = FindTicket("removeads");
            remove.Quantity = 1;
            Save();
        }
        /// <summary>
        /// Only ever sets "unlockall" to 1 and never clears it. Example: every upgrade at level 3
        /// and every car with a quantity above 0 marks "unlockall" as owned and saves.
        /// </summary>
        public void checkAllTicketsPurchased() {
            bool all = true;
            foreach (TicketCarUpgrade up in m_upgrades) {
                if (up.upgradeLevel != 3) {
                    all = false;
                }
            }
            foreach (TicketCar car in m_cars) {
                if (car.Quantity == 0) {
                    all = false;
                }
            }
            if (all) {
                Ticket ticket = FindTicket("unlockall");
                ticket.Quantity = 1;
                Save();
            }
        }
        /// <summary>
        /// m_tickets already includes the upgrades and cars, so their quantities are zeroed twice;
        /// Equipped flags are left as they are, and the coin stock goes to 0 through FindCoin.
        /// </summary>
        public void resetStore() {
            foreach (TicketCarUpgrade up in m_upgrades) {
                up.upgradeLevel = 0;
                up.Quantity = 0;
            }
            foreach (TicketCar car in m_cars) {
                car.Quantity = 0;
            }
            foreach (Ticket tick in m_tickets) {
                tick.Quantity = 0;
            }
            FindCoin().Stock = 0;        
            Debug.Log("ENTRO AL RESET");
            Save();
        }
        /// <summary>
        /// Matches on the store-side IdIAP, and only among tickets that have one.
        /// </summary>
        public Ticket FindTicketIAP(string iapId) {
            foreach (Ticket t in m_tickets) {
                if (t.IsIAP() && t.IdIAP == iapId) {
                    return t;
                }
            }
            return null;
        }
        /// <summary>
        /// Each of the three handlers is removed by OnRestoreSucceeded or OnRestoreFailed, so every
        /// restore call subscribes once and cleans up when the service finishes.
        /// </summary>
        public void restoreTransactions() {
            OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
            OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
            OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
            OpenIAB.restoreTransactions();
        }
        /// <summary>
        /// Called once per restored product id. Known tickets are marked owned and ads are
        /// disabled, but nothing is saved here, and the public event fires even for ids that match
        /// no ticket.
        /// </summary>
        void OnTransactionRestored(string sku) {
            Ticket t = FindTicketIAP(sku);
            if (t != null) {
                if (t.Id == "unlockall") {
                    unlockAll(null);
                }
                t.Quantity = 1;
                BxLib.Ads.BxAds.instance.SetAdsEnabled(false);
            }
            if (restoreTransactionSucceded != null) {
                restoreTransactionSucceded();
            }
        }
        void OnRestoreSucceeded() {
            OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
            OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
            OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
        }
        void OnRestoreFailed(string error) {
            OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
            OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
            OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
        }
        public static Store Instance { get { return s_instance; } }
        public string FilePath { get { return m_filePath; } }
        public string Key { get { return m_key; } }
        /// <summary>
        /// The getter reads the first currency and gives 0 when there are none. The setter turns
        /// the new value into a delta for Give, e.g. stock 100 set to 250 gives +150; it indexes
        /// the first entry without checking the length.
        /// </summary>
        public float Coins {
            get {
                if (m_currencies.Length > 0) {
                    return m_currencies[0].Stock;
                }
                return 0;
            }
            set {
                float delta = value - Coins;
                Give(m_currencies[0], delta);
            }
        }
        public DateTime RewardDate { get { return m_rewardDate; } }
        public bool Initialized { get { return m_initialized; } }
        public bool isBillingInitialized { get { return m_isBillingInitialized; } }

        /// <summary>
        /// The first Store becomes the singleton and survives scene loads. Later copies are
        /// destroyed before Initialize, so their flag stays false and their OnDestroy Save does
        /// nothing.
        /// </summary>
        void Awake() {
            if (s_instance == null) {
                s_instance = this;
                DontDestroyOnLoad(this.gameObject);
                Initialize();
            } else {
                Destroy(this.gameObject);
            }
        }
        /// <summary>
        /// The flag is set before Read because Read and Save return early without it; Read comes
        /// last so saved values overwrite the inspector values.
        /// </summary>
        protected virtual void Initialize() {
            m_tickets = new List<Ticket>();
            m_tickets.AddRange(m_items);
            m_tickets.AddRange(m_upgrades);
            m_tickets.AddRange(m_cars);

            foreach (TicketCar t in m_cars) {
                Debug.Log(t.Id + "" + t.Quantity);
            }
            m_rewardDate = DateTime.Now;
            m_initialized = true;
            Read();
        }

        /// <summary>
        /// Unity calls OnEnable before Start, so the listener exists when Start subscribes to
        /// IAPListener.Instance.
        /// </summary>
        void OnEnable() {
            IAPListener.Create();
        }
        void OnDisable() {
            IAPListener.Instance.Terminate();
        }



        /// <summary>
        /// Maps each IAP ticket's Id to its IdIAP for Google Play, then initialises OpenIAB with
        /// the Android key; checkInventory is off, and pending purchases are handled after billing
        /// support is reported.
        /// </summary>
        protected virtual void Start() {

            IAPListener.Instance.BillingSupported += OnBillingSupported;
            IAPListener.Instance.BillingNotSupported += BillingNotSupported;

            foreach (var ticket in m_tickets) {
                if (ticket.IsIAP())
                    OpenIAB.mapSku(ticket.Id, OpenIAB_Android.STORE_GOOGLE, ticket.IdIAP);
            }
            var options = new Options();
            options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
            options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
            options.checkInventory = false;
            options.storeKeys = new Dictionary<string, string>();
            options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, m_androidKey);
            OpenIAB.init(options);
        }
        /// <summary>
        /// Unsubscribes first, so it handles one inventory reply per subscription. For each pending
        /// purchase it adds a fixed coin amount by SKU, increments "removeads" for every SKU,
        /// disables ads and consumes it; stock changes bypass Give and nothing is saved here.
        /// </summary>
        void ConsumePurchasesFromInventory(Inventory obj) {
            IAPListener.Instance.QueryInventorySucceded -= ConsumePurchasesFromInventory;
            List<Purchase> purchases = obj.GetAllPurchases();
            foreach (Purchase p in purchases) {
                if (p.Sku.Equals("coins1")) {                
                    FindCoin().Stock += 20000;
                } else if (p.Sku.Equals("coins2")) {
                    FindCoin().Stock += 90000;
                } if (p.Sku.Equals("coins3")) {
                    FindCoin().Stock += 235000;
                }
                FindTicket("removeads").Quantity++;
                BxLib.Ads.BxAds.instance.SetAdsEnabled(false);
                OpenIAB.consumeProduct(p);
            }
        }

        void BillingNotSupported(string obj) {
            m_isBillingInitialized = false;
        }

        void OnBillingSupported() {
            m_isBillingInitialized = true;
            // we want to consume all purchases that are waiting
            // in the queue
            IAPListener.Instance.QueryInventorySucceded += ConsumePurchasesFromInventory;
            OpenIAB.queryInventory();
        }

        /// <summary>
        /// Saves before releasing the billing service.
        /// </summary>
        void OnDestroy() {
            Save();
            IAPListener.Instance.BillingSupported -= OnBillingSupported;
            IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
            OpenIAB.unbindService();
        }

        void Update() {}

        /// <summary>
        /// Goes through the Coins setter, so it changes the first currency; a negative value
        /// subtracts with no lower bound.
        /// </summary>
        public void GainCoins(float coins) { Coins += coins; }

        /// <summary>
        /// Exact, case-sensitive Id match over m_tickets; returns null when nothing matches.
        /// </summary>
        public Ticket FindTicket(string id) {
            foreach (Ticket t in m_tickets) {
                if (t.Id == id) {
                    return t;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null both when the id is unknown and when the ticket is a different subclass.
        /// </summary>
        public T FindTicket<T>(string id) where T : Ticket {
            Ticket t = FindTicket(id);
            if (t is T) {
                return (T)t;
            }
            return null;
        }
        /// <summary>
        /// Attaches Save on success and an empty fail handler, then executes. The return value only
        /// reports a non-null transaction; it ignores what Excecute returns.
        /// </summary>
        public bool Buy(ITransaction transaction) {
            if (transaction == null) {
                return false;
            }
            transaction.Success += TransactionCompleted;
            transaction.Fail += TransactionRejected;
            transaction.Excecute();
            return true;
        }
        /// <summary>
        /// No bounds check: a negative quantity lowers the stock, even below zero.
        /// </summary>
        public bool Give(Currency c, float quantity) {
            if (c == null) {
                return false;
            }
            c.Stock += quantity;
            return true;
        }
        /// <summary>
        /// Tickets are searched before currencies, so an id used by both goes to the ticket.
        /// </summary>
        public bool Give(string id, float quantity) {
            Ticket t = FindTicket(id);
            if (t != null) {
                Debug.Log("Store Give - ticket : " + t.Id);
                return Give(t, quantity);
            }
            Currency c = FindCurrency(id);
            if (c != null) {
                return Give(c, quantity);
            }
            return false;
        }
        /// <summary>
        /// A zero quantity returns false and changes nothing.
        /// </summary>
        public bool Give(Ticket ticket, float quantity) {
            if (ticket == null) {
                return false;
            }
            if (quantity == 0.0f) {
                return false;
            }
            Debug.Log("Store Give : " + ticket.Id + "  " + quantity);
            ticket.Quantity += quantity;
            return true;
        }
        /// <summary>
        /// Refuses to go below zero. Example: quantity 1, take 1 leaves 0, and an equipped ticket
        /// is unequipped.
        /// </summary>
        public bool Take(Ticket ticket, float quantity) {
            if (ticket == null) {
                return false;
            }
            if (quantity == 0.0f) {
                return false;
            }
            if (ticket.Quantity < quantity) {
                return false;
            }
            ticket.Quantity -= quantity;

            if (ticket.Quantity <= 0 && IsEquipped(ticket)) {
                Unequip(ticket);
            }
            return true;
        }
        /// <summary>
        /// Example: stock 50, take 80 fails and leaves 50; take 50 succeeds and leaves 0.
        /// </summary>
        public bool Take(Currency exchange, float quantity) {
            if (exchange == null) {
                return false;
            }
            if (Enough(exchange, quantity)) {
                exchange.Stock -= quantity;
                return true;
            }
            return false;
        }
        public bool Enough(Currency exchange, float quantity) {
            if (exchange == null) {
                return false;
            }
            if (exchange.Stock < quantity) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// A ticket counts as equipped only while it is owned, whatever its stored flag says.
        /// </summary>
        public bool IsEquipped(Ticket t) {
            if (t == null) {
                return false;
            }
            if (t.Quantity <= 0) {
                return false;
            }
            return t.Equipped;
        }
        /// <summary>
        /// Only owned tickets can be equipped; other tickets keep their own Equipped state.
        /// </summary>
        public bool Equip(Ticket t) {
            if (t == null) {
                return false;
            }
            if (t.Quantity <= 0) {
                return false;
            }
            t.Equipped = true;
            return true;
        }
        public bool Unequip(Ticket t) {
            if (t == null) {
                return false;
            }
            if (!t.Equipped) {
                return false;
            }
            t.Equipped = false;
            return true;
        }
        public Currency FindCurrency(string id) {
            foreach (Currency c in m_currencies) {
                if (c.Id == id) {
                    return c;
                }
            }
            return null;
        }

        void TransactionCompleted(ITransaction transaction) {
            Save();
        }
        void TransactionRejected(ITransaction transaction) {
            
        }

        /// <summary>
        /// Searches the listed /mnt folders for an existing save and takes the first match,
        /// otherwise uses the persistent data path. A missing file keeps inspector values, and a
        /// file whose "Key" differs from Key is ignored. Currencies and tickets are matched by Id.
        /// </summary>
        void Read() {
            if (!m_initialized) {
                return;
            }
            string path = string.Empty;
            string[] externalFolders = {
                "ext_card",
                "external_sd",
                "ext_sd",
                "external",
                "extSdCard",
				"externalSdCard"
            };
            bool useExternal = false;
            for (int i = 0; i < externalFolders.Length; i++) {
                path = "/mnt/" + externalFolders[i] + "/Android/data/com.solvedex.racethetrafficmoto/files/" + FilePath;
                if (File.Exists(path)) {
                    useExternal = true;
                    break;
                }
            }
            if (!useExternal) {
                path = Path.Combine(Application.persistentDataPath, FilePath);
            }
            if (!File.Exists(path)) {
                return;
            }
            StreamReader sr = new StreamReader(path);
            SimpleJSON.JSONNode root = SimpleJSON.JSON.Parse(sr.ReadToEnd());
            if (root != null && root["Key"].Value.Equals(Key)) {
                m_rewardDate = DateTime.Parse(root["Reward Date"].Value);
                SimpleJSON.JSONNode currenciesNode = root["Currencies"];
                if (currenciesNode != null) {
                    foreach (Currency c in m_currencies) {
                        c.Parse(currenciesNode[c.Id]);
                    }
                }
                SimpleJSON.JSONNode ticketsNode = root["Tickets"];
                if (ticketsNode != null) {
                    foreach (Ticket t in m_tickets) {
                        t.Parse(ticketsNode[t.Id]);
                    }
                }
            }
            sr.Close();
        }
        /// <summary>
        /// Rewrites the whole file each call. The folder search matches Read, so an external folder
        /// is used only when a save file already exists there; otherwise the file goes under the
        /// persistent data path.
        /// </summary>
        public void Save() {
            if (!m_initialized) {
                return;
            }
            SimpleJSON.JSONClass root = new SimpleJSON.JSONClass();
            root["Key"] = Key;
            root["Reward Date"] = m_rewardDate.ToString();

            SimpleJSON.JSONClass currenciesNode = new SimpleJSON.JSONClass();
            foreach (Currency c in m_currencies) {
                currenciesNode.Add(c.Id, c.Node());
            }
            SimpleJSON.JSONClass ticketsNode = new SimpleJSON.JSONClass();
            foreach (Ticket t in m_tickets) {
                ticketsNode.Add(t.Id, t.Node());
            }
            root.Add("Currencies", currenciesNode);
            root.Add("Tickets", ticketsNode);

            string path = string.Empty;
            string[] externalFolders = {
                "ext_card",
                "external_sd",
                "ext_sd",
                "external",
                "extSdCard",
				"externalSdCard"
            };
            bool useExternal = false;
            for (int i = 0; i < externalFolders.Length; i++) {
                path = "/mnt/" + externalFolders[i] + "/Android/data/com.solvedex.racethetrafficmoto/files/" + FilePath;
                if (File.Exists(path)) {
                    useExternal = true;
                    break;
                }
            }
            
            if (!useExternal) {
                path = Path.Combine(Application.persistentDataPath, FilePath);
            }
            StreamWriter sw = new StreamWriter(path);
            sw.Write(root.ToString());
            sw.Close();
        }

        //In-App Purchases

        public virtual void QueryProductDetails(Ticket[] products, Action<SkuDetails[]> callback) {
            // Uses each ticket's Id, not IdIAP, as the product id.
            string[] productIds = new string[products.Length];
            for (int i = 0; i < productIds.Length; i++)
                productIds[i] = products[i].Id;
            QueryProductDetails(productIds, callback);
        }
        /// <summary>
        /// Stores the callback and ids for the reply handlers, then starts the query with those
        /// ids.
        /// </summary>
        public virtual void QueryProductDetails(string[] ids, Action<SkuDetails[]> callback) {
            m_queryInventoryCallback = callback;
            m_queryInventoryProductIds = ids;
            OpenIABEventManager.queryInventorySucceededEvent += QueryInventorySucceded;
            OpenIABEventManager.queryInventoryFailedEvent += QueryInventoryFailed;
            OpenIAB.queryInventory(ids);
        }

        /// <summary>
        /// Unsubscribes both handlers, then keeps the requested order and skips ids the store does
        /// not know; three requested and two known gives a two-element array.
        /// </summary>
        protected virtual void QueryInventorySucceded(Inventory inventory) {
            OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceded;
            OpenIABEventManager.queryInventoryFailedEvent -= QueryInventoryFailed;
            List<SkuDetails> details = new List<SkuDetails>();
            for (int i = 0; i < m_queryInventoryProductIds.Length; i++) {
                SkuDetails d = inventory.GetSkuDetails(m_queryInventoryProductIds[i]);
                if (d != null) {
                    details.Add(d);
                }
            }
            if (m_queryInventoryCallback != null) {
                m_queryInventoryCallback(details.ToArray());
            }
        }
        /// <summary>
        /// Also unsubscribes both handlers; on failure the callback gets an empty array rather than
        /// null.
        /// </summary>
        protected virtual void QueryInventoryFailed(string error) {
            OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceded;
            OpenIABEventManager.queryInventoryFailedEvent -= QueryInventoryFailed;
            if (m_queryInventoryCallback != null) {
                m_queryInventoryCallback(new SkuDetails[] { });
            }
        }
    }
}
