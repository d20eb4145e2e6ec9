/*
 * Starts the game on Android and links it to the APK expansion file, the player name in storage
 * and Google Play in-app billing. OnCreate opens the expansion zip first, sets up or reloads saved
 * player data, then connects to billing and only registers its handlers once connected. After that
 * it shows the game's view, hands this activity to the game and its content manager, and runs the
 * game. The game calls back into public methods here for asset streams, prices, purchases, store
 * links and the nickname screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Microsoft.Xna.Framework.Graphics;
using Brarovan;
using Android.OS;
using Android.Content.PM;
using Android.Net;
using Android.Content.Res;
using Android.Util;
using Xamarin.InAppBilling;
using System.IO.Compression.Zip;
using System.IO;

namespace BetterHeroAndroid
{
    [Activity(Label = "Better Hero",Icon = "@drawable/icon", AlwaysRetainTaskState = true,LaunchMode = LaunchMode.SingleTop,
        ScreenOrientation = ScreenOrientation.SensorLandscape,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity
    {
        Game1 game;
        private bool okToStart;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The game is built first because the storage and billing steps below all go through
            // game.storage.
            game = new Game1();

            string playerName = "";
            // Must run before game.Run so that AndroidContentManager can read assets from the
            // expansion zip.
            LoadZipFile();

            try
            {
                // A read failure is swallowed, which leaves the name empty and takes the
                // first-time branch.
                playerName = StorageService.GetString(StorageKeys.playerName);
            }
            catch (Exception)
            {
            	
            }
            if (string.IsNullOrEmpty(playerName))
            {
                //playername is null
                //this is a first time player
                //create generic name for player
                game.storage.InitGame();

                // Makes a generic name from five characters of a new GUID string, starting at
                // index 1: a GUID string beginning "3f2a9c1e" gives "playerf2a9c".
                string name = "player" + System.Guid.NewGuid().ToString().Substring(1, 5);
                
                StorageService.SaveString(name, StorageKeys.playerName);
                game.storage.PlayerName = name;
            }
            else
            {
                game.storage.Refresh();
            }

            try
            {


                //in app billing setup
                string base64EncodedPublicKey =
                    Xamarin.InAppBilling.Utilities.Security.Unify(
                    new string[] { 
                          "PUBLIC_KEY_PART_1",
                          "PUBLIC_KEY_PART_2",
                          "PUBLIC_KEY_PART_3",
                          "PUBLIC_KEY_PART_4"
                    },
                    new int[] { 1, 0, 2, 3 } //order to add together
                    );
                _serviceConnection =
                    new Xamarin.InAppBilling.InAppBillingServiceConnection(this, base64EncodedPublicKey);
                // Handlers are attached only after the connection exists, because BillingHandler
                // is used inside this callback.
                _serviceConnection.OnConnected += () =>

                {
                    //Registered handlers, in order to process all the responses from the billing provider
                    _serviceConnection.BillingHandler.OnGetProductsError += (responseCode, ownedItems) => {
                    };
                    _serviceConnection.BillingHandler.OnInvalidOwnedItemsBundleReturned += (ownedItems) => {
                    };
                    _serviceConnection.BillingHandler.OnProductPurchasedError += (responseCode, sku) => {
                    };
                    _serviceConnection.BillingHandler.OnPurchaseConsumedError += (responseCode, token) => {
                    };
                    _serviceConnection.BillingHandler.OnPurchaseConsumed += (token) => {
                    };
                    _serviceConnection.BillingHandler.OnProductPurchaseCompleted += (response, purchase) =>
                    {
                        // State 0 is treated as a completed purchase; any other state grants
                        // nothing and records nothing.
                        if (purchase.PurchaseState == 0)
                        {
                            // Grants the id the game stored when the purchase began, not
                            // purchase.ProductId.
                            game.GrantProduct(game.purchasingProductId);
                            string previousPurchases = game.storage.GetAndroidPurchases();
                            // Builds a comma-led list that PurchaseGooglePlayStoreProduct searches
                            // to pick the next tier: an empty list becomes ",crystal1a".
                            previousPurchases += "," + purchase.ProductId.ToLower();
                            game.storage.SaveAndroidPurchases(previousPurchases);
                        }
                    };
                    _serviceConnection.BillingHandler.InAppBillingProcesingError += (message) =>
                    {
                        game.SetUpMessageDialog(message,null);
                    }; 

                    //Load inventory or available products
                    GetPlayStoreProductList();
                };

                //Connect to processor
                _serviceConnection.Connect();
            }
            catch (Exception)
            {              
                
            }

            // The game's view is shown before Run, and the nickname screen later swaps back to
            // this same view.
            SetContentView((View)game.Services.GetService(typeof(View)));

            game.myActivity = this;
            // The content manager needs the activity so it can open asset streams from the
            // expansion zip.
            game.AndroidContent.MyActivity = this;

            game.Run();

        }

        public void LoadZipFile()
        {
            //Packagemanager is a Context item:
            var info = this.PackageManager.GetPackageInfo(this.PackageName, 0);
            // Passes the app's version code as both the main and the patch version, then keeps
            // only the first file returned.
            var exts = ApkExpansionSupport.GetApkExpansionFiles(this, info.VersionCode, info.VersionCode);
            // Open expansion files. Note that GetApkExpansionFile returns absolute paths.
            file = new ZipFile(exts.First());

            // Entries are cached once so that each asset lookup searches this array instead of
            // reopening the zip.
            ZipEntries = file.GetAllEntries();
        }

        public Stream GetStreamFromZipFile(string filename)
        {
            // Normalises the asset name to forward slashes and adds the content extension:
            // "Battlefield\\dodge" becomes "Battlefield/dodge.xnb".
            string s = filename.Replace("//", "/").Replace("\\","/") + ".xnb";
            var entry = ZipEntries.SingleOrDefault(p => p.FilenameInZip == s);
            // Returns null when the entry is missing, so the caller can fall back to the default
            // content stream.
            if (entry != null) return file.ReadFile(entry);
            return null;
        }

        public string getPrice(string productId)
        {
            // Prices are always taken from the "a" tier: "Crystal2" is looked up as "crystal2a".
            // An unknown id gives an empty string.
            string pid = productId.ToLower() + "a";
            Xamarin.InAppBilling.Product prod = PlayStoreProducts.Find(p => p.ProductId == pid);

            if (prod != null)
            {
                return prod.Price;
            }
                else
            {
                return string.Empty;
            }
        }

        async public void GetPlayStoreProductList()
        {
            
                // Asks for all sixteen SKUs, which are four packs with tiers a to d.
                var playStoreProducts = await _serviceConnection.BillingHandler.QueryInventoryAsync(
                    new List<string> {
                    "crystal1a","crystal2a","crystal3a","crystal4a",
                    "crystal1b","crystal1c","crystal1d",
                    "crystal2b","crystal2c","crystal2d",
                    "crystal3b","crystal3c","crystal3d", 
                    "crystal4b","crystal4c","crystal4d"
                    },
                    ItemType.Product);


                // The cached list is replaced only when the query returns items, so a failed or
                // empty query keeps the previous list.
                if (playStoreProducts != null && (playStoreProducts.Count != 0))
                {
                    PlayStoreProducts = new List<Product>();
                    foreach (Xamarin.InAppBilling.Product p in playStoreProducts)
                    {
                        Product prod = new Product()
                        {
                            Description = p.Description,
                            Price = p.Price,
                            ProductId = p.ProductId,
                            Title = p.Title,
                            Type = p.Type
                        };

                        PlayStoreProducts.Add(prod);
                    }

                }
            
        }

        public override void OnBackPressed()
        {
            Finish();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

            //Handling the billing response data, very important do not cut
            _serviceConnection.BillingHandler.HandleActivityResult(requestCode, resultCode, data);

            //Load inventory
            GetPlayStoreProductList();
        }

        protected override void OnDestroy()
        {

            //Disconnect from the in app billing service upon destruction of the activity
            if (_serviceConnection != null)
            {
                _serviceConnection.Disconnect();
            }
            // Releases the expansion zip that was opened in OnCreate.
            file.Close();

            base.OnDestroy();
        }

        public InAppBillingServiceConnection _serviceConnection;
        List<Product> PlayStoreProducts;
        public ZipFile file;
        public ZipFileEntry[] ZipEntries;

        public void PurchaseGooglePlayStoreProduct(string productId)
        {
            string pid = productId.ToLower() + "a";
            // Picks the first tier not yet bought. Each check tests the id chosen by the one
            // before it. With ",crystal1a,crystal1b", "Crystal1" moves from a to b to c, and
            // crystal1c is bought. If all four tiers are found, a message is shown and nothing is
            // bought.
            string previousPurchases = game.storage.GetAndroidPurchases();
            if (!string.IsNullOrEmpty(previousPurchases))
            {
                if (previousPurchases.Contains(pid))
                {
                    pid = productId.ToLower() + "b";
                }
                if (previousPurchases.Contains(pid))
                {
                    pid = productId.ToLower() + "c";
                }
                if (previousPurchases.Contains(pid))
                {
                    pid = productId.ToLower() + "d";
                }
                if (previousPurchases.Contains(pid))
                {
                    game.SetUpMessageDialog("You have already purchased \nthis gem pack. Try different one.", null);
                    return;
                }

            }

            Xamarin.InAppBilling.Product prod = PlayStoreProducts.Find(p => p.ProductId == pid);


            // The product object comes from the list cached by GetPlayStoreProductList.
            _serviceConnection.BillingHandler.BuyProduct(prod);
        }

        public void ConsumeProduct(string id)
        {
            try
            {
                // Progress and errors are appended to the game's billing log instead of being
                // thrown.
                game.InAppBillingLog += "\nConsume product";
                _serviceConnection.BillingHandler.ConsumePurchase(id);
            }
            catch (Exception ex)
            {
                game.InAppBillingLog += "\nException at Consumer Product " + ex.Message;
            }
        }



        public void OpenGooglePlay()
        {
            string appPackageName = ApplicationContext.PackageName;
            // Opens this app's own store page through a market URI.
            global::Android.Net.Uri uri = global::Android.Net.Uri.Parse("market://details?id=" + appPackageName);
            StartActivity(new Intent(Intent.ActionView, uri));
        }

        public void OpenGooglePlus()
        {
            global::Android.Net.Uri uri = global::Android.Net.Uri.Parse("https://plus.google.com/u/0/communities/COMMUNITY_ID");
            StartActivity(new Intent(Intent.ActionView, uri));
        }

        public void redirectToNamePage()
        {
            SetContentView(Resource.Layout.NicknameLayout);
            Button saveButton = FindViewById<Button>(Resource.Id.MyButton);
            saveButton.Click += (object sender, EventArgs e) =>
            {
                EditText nickName = FindViewById<EditText>(Resource.Id.editText);
                // Accepts names of 3 to 20 characters inclusive; otherwise focus returns to the
                // field and nothing is saved.
                if (nickName.Text.Length < 3 || nickName.Text.Length > 20)
                {
                    nickName.RequestFocus();
                }
                else
                {
                    SaveName();
                }
            };

            Button hideButton = FindViewById<Button>(Resource.Id.button1);
            hideButton.Click += (object sender, EventArgs e) =>
            {
                // Returns to the game view without saving.
                SetContentView((View)game.Services.GetService(typeof(View)));
            };
        }

        public void SaveName()
        {
            string prevName = game.storage.PlayerName;
            EditText nickName = FindViewById<EditText>(Resource.Id.editText);
            // Hides the soft keyboard before the view is swapped back.
            InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
            var v = this.CurrentFocus;
            if (v != null)
                inputMethodManager.HideSoftInputFromWindow(v.WindowToken, HideSoftInputFlags.NotAlways);
            // Adds the first five characters of a new GUID, so "Hero" might be stored as
            // "Hero3f2a9".
            StorageService.SaveString(nickName.Text + System.Guid.NewGuid().ToString().Substring(0, 5), StorageKeys.playerName);
            // The name is read back from storage so that the game and the server both get the
            // value that was saved.
            string input = StorageService.GetString(StorageKeys.playerName);
            game.storage.PlayerName = input;
            // Sends both the old and the new name so the server record can be renamed.
            MobileService.UpdatePlayerName(prevName, input);

            SetContentView((View)game.Services.GetService(typeof(View)));
        }


    }
}
