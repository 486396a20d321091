/*
 * Drives one ad slot on Android from a Unity component. It asks AdManager.Judge which ad network
 * to use for its adSetting and wraps that network in an AdAndroidJavaObject subclass, which mostly
 * forwards load, show and close calls to a Java class through AndroidJavaObject. Results come back
 * through the public On... callbacks and are passed on to the JudgeEvent, LoadEvent, ShowEvent and
 * CloseEvent delegates. A typical run is Play, which stores flags and callbacks, then Load, which
 * may wait for AdManager and then picks a wrapper; a successful load can lead straight to Show.
 * The adAndroidJavaObject field is the shared state: Load sets it, Show and Close act on it, and
 * Close and OnLoadFailure clear it, while a per-run @finally callback fires at most once and
 * static helpers close or destroy every controller with a given adSetting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Cross.Android.Ad
{
    /// <summary>
    /// The hidden public fields hold the slot's configuration, and Play, Load and Show rewrite
    /// several of them at run time. Values set before a call therefore become the defaults that the
    /// shorter overloads reuse on later calls.
    /// </summary>
    public class AdController : AndroidButton
    {
        [HideInInspector]
        public AdSetting     adSetting  ;
        [HideInInspector]
        public AdType        adType     ;
        [HideInInspector]
        public int           adCompany  ;
        [HideInInspector]
        public GameObject    target     ;
        [HideInInspector]
        public Camera        camera     ;
        [HideInInspector]
        public bool          load       ;
        [HideInInspector]
        public bool          show       ;
        [HideInInspector]
        public bool          showLaterLoad;
        
        /// <summary>
        /// This flag and the two below gate the lifecycle handlers: OnEnable, OnDisable and OnClick
        /// do nothing while their flag is false.
        /// </summary>
        [HideInInspector]
        public bool onEnable    = true ;
        [HideInInspector]
        public bool onDisable   = true ;
        [HideInInspector]
        public bool onClick     = true ;
        [HideInInspector]
        public bool loadProgress= true ;
        /// <summary>
        /// Passed unchanged to the Java interstitial loader together with loadProgress and
        /// loadTimeOut; this class does not read it otherwise.
        /// </summary>
        [HideInInspector]
        public float loadLimit  = 0.5f ;
        /// <summary>
        /// Seconds sent to Java with interstitial loads. Unlike showTimeOut, no deadline on the C#
        /// side is derived from it.
        /// </summary>
        [HideInInspector]
        public float loadTimeOut= 5    ;
        [HideInInspector]
        public bool showProgress= true ;
        [HideInInspector]
        public float showLimit  = 0.5f ;
        /// <summary>
        /// Besides being sent to Java, this sets showTimeLimit in Show. If no show result arrives
        /// within this many seconds, LateUpdate reports a failed show.
        /// </summary>
        [HideInInspector]
        public float showTimeOut= 5    ;

        [HideInInspector]
        public bool applicationQuit = false;
        [HideInInspector]
        public bool openUrl = false;

        /// <summary>
        /// Whenever a Load or Show overload is not given a dialog, it picks one of these two
        /// according to Utility.Japanese. The full Load overload writes the dialog it receives back
        /// into the field for the current language.
        /// </summary>
        public AlertDialog alertDialogJapanese;
        public AlertDialog alertDialogEnglish ;

        /// <summary>
        /// Current network wrapper. Null means nothing is loaded: Show then reports failure at once
        /// and Close does nothing.
        /// </summary>
        private AdAndroidJavaObject adAndroidJavaObject;
        /// <summary>
        /// One-shot action set by OnEnable; LateUpdate runs it on its next call and then clears it.
        /// </summary>
        Action lateUpdate;
        /// <summary>
        /// Completion callback given to Play. Finally calls it at most once and then clears it.
        /// </summary>
        private Action<bool> @finally;
        /// <summary>
        /// Second reference to the last banner wrapper. Close clears adAndroidJavaObject but not
        /// this field, so ForceBannerClose can still reach the banner.
        /// </summary>
        private AdAndroidJavaObject adAndroidJavaObjectBanner;

        /// <summary>
        /// Fixed size vectors for icon, banner and rectangle ads, each with a z of 1.
        /// </summary>
        public class Scale
        {
            public static readonly Vector3 Icon      = new Vector3( 80f,  80f, 1f );
            public static readonly Vector3 Banner    = new Vector3(450f,  80f, 1f );
            public static readonly Vector3 Rectangle = new Vector3(300f, 250f, 1f );
        }

        /// <summary>
        /// Serializable, so alertDialogJapanese and alertDialogEnglish can be set up in the
        /// Inspector. ShowDialog flattens it into plain values for Java, and Show may first
        /// overwrite its button texts from Status.
        /// </summary>
        [Serializable]
        public class AlertDialog
        {
            /// <summary>
            /// ShowDialog casts this to int, so Java receives the drawable as a number.
            /// </summary>
            public R.drawable    icon          = R.drawable.ic_dialog_alert;
            public string        title         = string.Empty;
            public string        message       = string.Empty;
            public Button        positiveButton;
            public Button        neutralButton ;
            public Button        negativeButton;
            public object[]      @params       ;

            public AlertDialog() { }
            public AlertDialog( R.drawable icon, string title, string message, Button positiveButton, Button neutralButton, Button negativeButton, params object[] @params )
            {
                this.icon          = icon;
                this.title         = title;
                this.message       = message;
                this.positiveButton= positiveButton;
                this.neutralButton = neutralButton;
                this.negativeButton= negativeButton;
                this.@params       = @params;
            }

            [Serializable]
            public class Button
            {
                public string        text       = string.Empty;
                public GameObject    gameObject ;
                public string        method     = string.Empty;
                public string        value      = string.Empty;

                public Button() { }
                public Button( string text, GameObject gameObject, string method, string value )
                {
                    this.text       = text;
                    this.gameObject = gameObject;
                    this.method     = method;
                    this.value      = value;
                }
            }
        }

        /// <summary>
        /// Shared by every controller. The static helpers walk it from the end and prune entries
        /// that have become null.
        /// </summary>
        public static List<AdController> AdControllerList { get; private set; }
        /// <summary>
        /// Empty when nothing is loaded; otherwise the GUID of the current wrapper, which is also
        /// sent with each of its Java load calls.
        /// </summary>
        public string Id { get { return adAndroidJavaObject != null ? adAndroidJavaObject.Id : string.Empty; } }

        /// <summary>
        /// Play replaces these with the caller's callbacks and appends its own completion handlers.
        /// Load and Show later overwrite LoadEvent and ShowEvent again.
        /// </summary>
        public Action<bool> JudgeEvent{ get; set; }
        public Action<bool> LoadEvent { get; set; }
        private Action<bool> ShowEvent{ get; set; }
        public Action<bool> CloseEvent{ get; set; }
        /// <summary>
        /// Within this class, only OnLoadSuccess sets it to true; Play, Load and Close clear it.
        /// OnEnable uses it to choose between showing and loading.
        /// </summary>
        public bool IsLoaded          { get; set; }

        /// <summary>
        /// Deadline for the pending show. DateTime.MinValue means no deadline is armed.
        /// </summary>
        DateTime showTimeLimit = DateTime.MinValue;

        /// <summary>
        /// Looks up the AdTable entry for adSetting in three passes, each later match overriding
        /// the earlier one. The first pass matches the plain id, the second id + 1000 when the
        /// language is not Japanese, and the third id + 2000 when the country code is "tw". For
        /// example, with adSetting 5 in a non-Japanese "tw" locale it returns entry 2005 if
        /// present, else 1005, else 5. Null entries are skipped, and the result is null when
        /// nothing matches or the lookup throws.
        /// </summary>
        public AdTable.Status Status
        {
            get
            {
                try
                {
                    AdTable.Status s = null;
                    int i = (int)adSetting;
                    AdTable.Status[] status = AdManager.AdTable.List;
                    for( int j=0, n=status.Length; j<n; j++ )
                    {
                        if( status[j] == null) continue;
                        if(status[j].id == i)
                        {
                            s = status[j];
                            break;
                        }
                    }
                    // For languages other than Japanese, an entry with id + 1000 replaces the
                    // plain one when it exists; otherwise the plain match stands.
                    if( !Utility.Japanese )
                    {
                        for( int j=0, n=status.Length; j<n; j++ )
                        {
                            if( status[j] == null) continue;
                            if(status[j].id == i + 1000)
                            {
                                s = status[j];
                                break;
                            }
                        }
                    }
                    // A "tw" country code, in any case, overrides again with id + 2000, whatever
                    // the language.
                    if( Utility.CountryCode.ToLower() == "tw" )
                    {
                        for( int j=0, n=status.Length; j<n; j++ )
                        {
                            if( status[j] == null) continue;
                            if(status[j].id == i + 2000)
                            {
                                s = status[j];
                                break;
                            }
                        }
                    }
                    return s;
                }
                catch { return null; }
            }
        }

        /// <summary>
        /// Maps the runtime type of the current wrapper to a Company value. The checks run in a
        /// fixed order, the first match wins, and None is returned when nothing is loaded.
        /// </summary>
        public Company SelectedCompany
        {
            get
            {
                if( adAndroidJavaObject is Mediation ) return Company.Mediation;
                if( adAndroidJavaObject is AdMob ) return Company.AdMob;
                if( adAndroidJavaObject is Nend ) return Company.Nend;
                if( adAndroidJavaObject is Aster ) return Company.Aster;
                if( adAndroidJavaObject is GameFeat ) return Company.GameFeat;
                if( adAndroidJavaObject is DirectTap ) return Company.DirectTap;
                if( adAndroidJavaObject is ObveZa ) return Company.ObveZa;
                if( adAndroidJavaObject is AppliPromotion ) return Company.AppliPromotion;
                if( adAndroidJavaObject is InMobi ) return Company.InMobi;
                if( adAndroidJavaObject is iMobile ) return Company.iMobile;
                if( adAndroidJavaObject is Zucks ) return Company.Zucks;
                if( adAndroidJavaObject is AdGeneration ) return Company.AdGeneration;
                return Company.None;
            }
        }

        private bool Skip { get { return false; } }

        /// <summary>
        /// Screen rectangle of target. The top-left and bottom-right corners are the position minus
        /// and plus half of lossyScale in x and y. Both corners are projected through camera, and y
        /// is flipped with Screen.height so that values count down from the top of the screen.
        /// Returns a zeroed Square when target or camera is null.
        /// </summary>
        private Square AdSquare
        {
            get
            {
                if( target == null || camera == null ) return new Square();

                Vector3 t = Vector3.zero;
                Vector3 b = Vector3.zero;

                t = new Vector3( target.transform.position.x - target.transform.lossyScale.x * 0.5f ,
                                target.transform.position.y + target.transform.lossyScale.y * 0.5f , 
                                target.transform.position.z );

                b = new Vector3( target.transform.position.x + target.transform.lossyScale.x * 0.5f ,
                                target.transform.position.y - target.transform.lossyScale.y * 0.5f , 
                                target.transform.position.z );

                // Going world to viewport and then viewport to screen gives pixel coordinates with
                // the origin at the bottom left, which is why y is flipped below.
                t = camera.ViewportToScreenPoint(camera.WorldToViewportPoint(t));
                b = camera.ViewportToScreenPoint(camera.WorldToViewportPoint(b));

                // For example, with Screen.height 1920, a top-left corner at screen (100, 900) and
                // a bottom-right corner at (550, 820) give left 100, top 1020, right 550 and
                // bottom 1100. The casts truncate any fractions.
                return new Square(
                                (int)t.x,
                                (int)(Screen.height - t.y),
                                (int)b.x,
                                (int)(Screen.height - b.y)
                            );
            }
        }

        /// <summary>
        /// Each shorter Play overload fills the missing arguments from the load and show fields or
        /// with null callbacks, and all of them end in the seven-argument overload.
        /// </summary>
        public virtual void Play()
        {
            Play( null );
        }

        /// <summary>
        /// The callback receives false on the first failed judge or load, or else the first show or
        /// close result, whichever comes first.
        /// </summary>
        public virtual void Play( Action<bool> @finally )
        {
            Play( load, show, null, null, null, null, @finally );
        }

        public virtual void Play
            (
            Action<bool> judgeResult,
            Action<bool> loadResult,
            Action<bool> showResult,
            Action<bool> closeResult
            )
        {
            Play( load, show, judgeResult, loadResult, showResult, closeResult );
        }
        
        public virtual void Play
            (
            bool load,
            bool show,
            Action<bool> judgeResult,
            Action<bool> loadResult,
            Action<bool> showResult,
            Action<bool> closeResult
            )
        {
            Play( load, show, judgeResult, loadResult, showResult, closeResult, null );
        }
        
        public virtual void Play
            (
            bool load,
            bool show,
            Action<bool> judgeResult,
            Action<bool> loadResult,
            Action<bool> showResult,
            Action<bool> closeResult,
            Action<bool> @finally
            )
        {
            AdManager.RegisterAdController(this);

            this.load    = load;
            this.show    = show;
            this.@finally= @finally;
            // Clearing IsLoaded and disarming showTimeLimit stops a deadline left from an earlier
            // run from failing the show callbacks installed below.
            IsLoaded     = false;
            showTimeLimit= DateTime.MinValue;
            // Activating an inactive object runs OnEnable right away. With load set and IsLoaded
            // false, that schedules a Load for the next LateUpdate in addition to the Load called
            // at the end of this method.
            if( gameObject.activeSelf == false ) gameObject.SetActive(true);
            JudgeEvent   = judgeResult;
            LoadEvent    = loadResult;
            ShowEvent    = showResult;
            CloseEvent   = closeResult;
            bool exe = false;
            // fin ignores true results, so a judge or load that succeeds leaves @finally pending
            // until the show or close result arrives. Only a false result ends the run early.
            Action<bool> fin = (result)=>
            {
                if( exe || result || this.@finally == null ) return;
                exe = true;
                Finally(result);
            };
            JudgeEvent   += fin;
            LoadEvent    += fin;
            // fin2 passes any show or close result through. The exe flag is shared with fin, so
            // whichever wrapper fires first wins and later results are ignored.
            Action<bool> fin2 = (result)=>
            {
                if( exe || this.@finally == null ) return;
                exe = true;
                Finally(result);
            };
            // Java call failures reach Finally directly through the wrapper rather than through
            // exe, but Finally clears @finally after use, so it still runs only once.
            ShowEvent    += fin2;
            CloseEvent   += fin2;

            if( this.load ) Load();
        }

        /// <summary>
        /// Drops the current ad, then loads with LoadEvent as the result callback. If
        /// AdManager.IsLoaded is false, the load waits for AdManager.StartExecute and reads
        /// LoadEvent only when that event is raised, not at the time of this call.
        /// </summary>
        public virtual void Load()
        {
            Close();

            // The AdTable argument that StartExecute passes is ignored.
            Action<AdTable> load = (adTable)=>{ Load(LoadEvent); };

            if( AdManager.IsLoaded )
            {
                load(null);
            }
            else
            {
                AdManager.StartExecute -= load;
                AdManager.StartExecute += load;
            }
        }

        /// <summary>
        /// Uses the stored progress and timeout settings and the dialog for the current language.
        /// </summary>
        public void Load( Action<bool> result )
        {
            Load( result, loadProgress, loadTimeOut, 
                    !Utility.Japanese ? alertDialogEnglish : alertDialogJapanese );
        }

        public void Load( Action<bool> result, bool progress, float timeOut )
        {
            Load( result, progress, timeOut, 
                    !Utility.Japanese ? alertDialogEnglish : alertDialogJapanese );
        }

        /// <summary>
        /// Stores the settings, then asks AdManager.Judge which network to use for adSetting. The
        /// judged value arrives one-based and is shifted to a zero-based index, so anything below 1
        /// means no network was chosen. The index picks a wrapper class for each ad type, in the
        /// same order as the Banner, Icon, Interstitial and Dialog enums that Log prints.
        /// </summary>
        public void Load( Action<bool> result, bool progress, float timeOut, AlertDialog alertDialog )
        {
            LoadEvent           = result;
            loadProgress        = progress;
            loadTimeOut         = timeOut;
            // The dialog passed in replaces the stored one for the current language, so later Show
            // calls without a dialog use it.
            if( Utility.Japanese ) alertDialogJapanese = alertDialog;
            else                   alertDialogEnglish  = alertDialog;

            AdManager.RegisterAdController(this);
            IsLoaded = false;
            AdManager.Judge( adSetting, (ad, status)=>
            {
                // Example: a judged value of 1 becomes index 0, the first network in the type's
                // list; a value of 0 becomes -1 and counts as not judged.
                ad--;
                adCompany = ad;

                bool judged = ad >= 0;
                if( JudgeEvent != null ) JudgeEvent( judged );
                // Rectangle and Dialog have no failure branch below, so an unjudged result reports
                // the load failure here. The other types report it through OnLoadFailure in their
                // else branches.
                if( judged == false && LoadEvent != null && (adType == AdType.Rectangle || adType == AdType.Dialog) ) LoadEvent( false );

                switch( adType )
                {
                    // Indexes 0 to 2 choose a banner wrapper; any other index fails the load and
                    // returns before the Java load is attempted.
                    case AdType.Banner      : if(     ad == 0 ) adAndroidJavaObject = new Mediation        (adType, Finally);
                                              else if(ad == 1 ) adAndroidJavaObject = new Nend             (adType, Finally);
                                              else if(ad == 2 ) adAndroidJavaObject = new InMobi           (adType, Finally);
                                              else {                                             OnLoadFailure();  return; }
                                              // Kept so that ForceBannerClose can reach this
                                              // banner after Close clears adAndroidJavaObject.
                                              adAndroidJavaObjectBanner = adAndroidJavaObject; break;

                    // Indexes 0 to 3 choose an icon wrapper; any other index fails the load.
                    case AdType.Icon        : if(     ad == 0 ) adAndroidJavaObject = new Nend             (adType, Finally);
                                              else if(ad == 1 ) adAndroidJavaObject = new Aster            (adType, Finally);
                                              else if(ad == 2 ) adAndroidJavaObject = new GameFeat         (adType, Finally);
                                              else if(ad == 3 ) adAndroidJavaObject = new DirectTap        (adType, Finally);
                                              else {                                               OnLoadFailure();  return; }
                                              break;

                    // Indexes 0 to 8 choose an interstitial wrapper. Index 3 passes the judge
                    // result's string01 as the wrapper's URL. Indexes 4 and 8 do not wait for Java
                    // callbacks: the controller reports load start and success itself and calls
                    // Show directly when show is set, because OnLoadSuccess never shows
                    // interstitials. Index 4 also skips the Java load altogether.
                    case AdType.Interstitial: if(     ad == 0 ) adAndroidJavaObject = new AdMob            (adType, Finally);
                                              else if(ad == 1 ) adAndroidJavaObject = new GameFeat         (adType, Finally);
                                              else if(ad == 2 ) adAndroidJavaObject = new Nend             (adType, Finally);
                                              else if(ad == 3 ) adAndroidJavaObject = new ObveZa       (adType, status.string01, Finally);
                                              else if(ad == 4 ) { adAndroidJavaObject = new AppliPromotion (adType, Finally);   OnLoadStart();  OnLoadSuccess();  if(show) Show(); return; }
                                              else if(ad == 5 ) adAndroidJavaObject = new Mediation        (adType, Finally);
                                              else if(ad == 6 ) adAndroidJavaObject = new iMobile          (adType, Finally);
                                              else if(ad == 7 ) adAndroidJavaObject = new Zucks            (adType, Finally);
                                              else if(ad == 8 ) { adAndroidJavaObject = new AdGeneration   (adType, Finally);   Load( adAndroidJavaObject, adType );  OnLoadStart();  OnLoadSuccess();  if(show) Show(); return; }
                                              else {                                               OnLoadFailure();  return; }
                                              break;

                    // No wrapper is created here, so adAndroidJavaObject keeps its current value,
                    // which is null after a parameterless Load has run Close.
                    case AdType.Rectangle   :
                        break;
                    // When AdManager.IsConnect is true, indexes 0 and 1 choose their wrappers, and
                    // every other index, including an unjudged -1, uses ObveZa. When it is false,
                    // ObveZa is used whatever the index, so a dialog always gets a wrapper.
                    case AdType.Dialog      :
                        if( AdManager.IsConnect )
                                              if( ad == 0 ) adAndroidJavaObject = new AdMob        (adType, Finally);
                                              else if(ad == 1 ) adAndroidJavaObject = new Nend     (adType, Finally);
                                              else adAndroidJavaObject          = new ObveZa(adType, Finally);
                        else                  adAndroidJavaObject               = new ObveZa(adType, Finally);
                        break;
                }
                // Every branch that reaches here passes the chosen wrapper to the type's Java
                // load; a null wrapper is skipped inside.
                Load( adAndroidJavaObject, adType );
            });
        }

        /// <summary>
        /// Calls the Java load that matches adType, passing AdManager.GameObject, whose name the
        /// wrapper sends to Java. Positioned types also get AdSquare. Interstitials get the load
        /// progress, limit and timeout settings, and their show flag is show &amp;&amp;
        /// showProgress.
        /// </summary>
        private void Load( AdAndroidJavaObject adAndroidJavaObject, AdType adType )
        {
            if( adAndroidJavaObject == null ) return;
            switch( adType )
            {
                case AdType.Banner      : adAndroidJavaObject.LoadBanner(AdManager.GameObject, AdSquare); break;
                case AdType.Icon        : adAndroidJavaObject.LoadIcon(AdManager.GameObject, AdSquare); break;
                case AdType.Rectangle   : adAndroidJavaObject.LoadRectangle(AdManager.GameObject, AdSquare); break;
                case AdType.Interstitial: adAndroidJavaObject.LoadInterstitial(AdManager.GameObject, show&&showProgress, loadProgress, loadLimit, loadTimeOut); break;
                case AdType.Dialog      : adAndroidJavaObject.LoadDialog(AdManager.GameObject); break;
            }
        }

        /// <summary>
        /// Each short Show overload fills in the stored progress, limit and timeout, and the dialog
        /// for the current language unless one is given.
        /// </summary>
        public void Show()
        {
            Show( null, showProgress, showLimit, showTimeOut,
                    !Utility.Japanese ? alertDialogEnglish : alertDialogJapanese );
        }

        public void Show( Action<bool> result )
        {
            Show( result, showProgress, showLimit, showTimeOut,
                    !Utility.Japanese ? alertDialogEnglish : alertDialogJapanese );
        }

        public void Show( Action<bool> result, bool showProgress, float showLimit, float showTimeOut )
        {
            Show( result, showProgress, showLimit, showTimeOut,
                    !Utility.Japanese ? alertDialogEnglish : alertDialogJapanese );
        }

        public void Show( AlertDialog alertDialog )
        {
            Show( null, showProgress, showLimit, showTimeOut, alertDialog );
        }

        /// <summary>
        /// Replaces ShowEvent with result, which also drops any handler that Play attached, and
        /// arms the deadline checked in LateUpdate. With no wrapper loaded, failure is reported at
        /// once. Otherwise the settings are stored and the type's Java show is called. Success or
        /// failure normally arrives later through OnShowSuccess or OnShowFailure, and LastShowEvent
        /// lets only the first of these, or the timeout, reach result.
        /// </summary>
        public void Show( Action<bool> result, bool progress, float limit, float timeOut, AlertDialog alertDialog )
        {
            ShowEvent     = result;
            // Example: with timeOut 5 and no show result within 5 seconds, the first LateUpdate
            // after the deadline calls LastShowEvent(false).
            showTimeLimit = DateTime.Now.AddSeconds(timeOut);

            if( adAndroidJavaObject == null ) { LastShowEvent(false); return; }

            showProgress  = progress;
            showLimit     = limit;
            showTimeOut   = timeOut;
            
            AdManager.RegisterAdController(this);
            switch( adType )
            {
                case AdType.Banner      : adAndroidJavaObject.ShowBanner();    break;
                case AdType.Icon        : adAndroidJavaObject.ShowIcon();      break;
                case AdType.Rectangle   : adAndroidJavaObject.ShowRectangle(); break;
                // These two wrappers get no Java show callbacks, so success and the whole close
                // sequence are reported right away. OnCloseSuccess can then reload when
                // showLaterLoad is set.
                case AdType.Interstitial: if( adAndroidJavaObject is AppliPromotion || adAndroidJavaObject is AdGeneration ) 
                                          {
                                              adAndroidJavaObject.ShowInterstitial();
                                              OnShowSuccess();
                                              OnCloseStart();
                                              OnCloseSuccess();
                                          }
                                          else adAndroidJavaObject.ShowInterstitial(progress, limit, timeOut);
                                          break;
                // Button texts come from the AdTable entry when one exists. The neutral text is
                // always replaced by string02, while the positive and negative buttons keep their
                // own text when string03 or string04 is empty. The dialog is changed in place, so
                // a stored dialog field keeps these texts afterwards.
                case AdType.Dialog      : if(alertDialog != null && alertDialog.neutralButton != null && Status != null)
                                          {
                                              alertDialog.neutralButton.text  = Status.string02;
                                              alertDialog.positiveButton.text = !string.IsNullOrEmpty(Status.string03) ? Status.string03 : alertDialog.positiveButton.text;
                                              alertDialog.negativeButton.text = !string.IsNullOrEmpty(Status.string04) ? Status.string04 : alertDialog.negativeButton.text;
                                          }
                                          adAndroidJavaObject.ShowDialog(alertDialog);
                                          break;
                // Any adType value outside the cases above fails the show at once.
                default                 : LastShowEvent(false);        break;
            }
        }

        /// <summary>
        /// CloseEvent is set before closing but fires only when OnCloseSuccess or OnCloseFailure is
        /// called, not from Close itself.
        /// </summary>
        public void Close( Action<bool> result )
        {
            CloseEvent = result;
            Close();
        }

        /// <summary>
        /// Tells Java to close, then forgets the wrapper. IsLoaded becomes false, and Show calls
        /// fail until a new Load succeeds.
        /// </summary>
        public void Close()
        {
            if( adAndroidJavaObject == null ) return;
            adAndroidJavaObject.Close();
            IsLoaded = false;
            adAndroidJavaObject = null;
        }


        /// <summary>
        /// Runs at most one deferred action per frame. Only on a frame without one does it check
        /// the show deadline, which disarms itself before reporting the failure so that it fires
        /// once.
        /// </summary>
        protected override void LateUpdate()
        {
            base.LateUpdate();
            if( lateUpdate != null ){ lateUpdate(); lateUpdate=null; }
            else if( showTimeLimit != DateTime.MinValue && showTimeLimit <= DateTime.Now ) { showTimeLimit = DateTime.MinValue; LastShowEvent(false); }
        }

        /// <summary>
        /// Defers work to the next LateUpdate: a loaded ad is shown when show is set, and otherwise
        /// a load starts when load is set. A later assignment replaces an action that is still
        /// pending.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (onEnable)
            {
                if( IsLoaded ) { if(show) lateUpdate = Show; }
                else if( load ) lateUpdate = Load;
            }
        }

        /// <summary>
        /// Disabling closes the current ad. CloseEvent is not called here because Close does not
        /// call it.
        /// </summary>
        protected virtual void OnDisable()
        {
            if (onDisable)
            {
                Close();
            }
        }

        /// <summary>
        /// Starts a full Play with the stored load and show flags and no callbacks.
        /// </summary>
        protected virtual void OnClick()
        {
            if (onClick)
            {
                Play();
            }
        }

        /// <summary>
        /// Only dialogs react here, by showing the loaded dialog; every other ad type does nothing.
        /// </summary>
        protected override void Execute()
        {
            if( adType == AdType.Dialog ) Show();
        }

        #region JavaCallback
        /// <summary>
        /// The start, click, leave and return callbacks only log. The success and failure callbacks
        /// also update state and fire the matching event.
        /// </summary>
        public void OnLoadStart()
        {
            Log("OnLoadStart");
        }
        /// <summary>
        /// Marks the ad as loaded and reports success. For every type except interstitial it also
        /// shows at once when show is set; interstitials are left to the show flag sent with their
        /// Java load and to the direct Show calls in Load.
        /// </summary>
        public void OnLoadSuccess()
        {
            IsLoaded = true;
            Log("OnLoadSuccess");
            if( LoadEvent != null ) LoadEvent( true );
            if( show && adType != AdType.Interstitial ) Show();
        }
        /// <summary>
        /// Drops the wrapper, so Show fails and Close does nothing, then reports false. IsLoaded is
        /// left unchanged.
        /// </summary>
        public void OnLoadFailure()
        {
            adAndroidJavaObject = null;
            Log("OnLoadFailure");
            if( LoadEvent != null ) LoadEvent( false );
        }
        /// <summary>
        /// Delivers a show result once. ShowEvent is cleared after the call, so a later success,
        /// failure or timeout finds nothing to call.
        /// </summary>
        private void LastShowEvent( bool result )
        {
            if( ShowEvent == null ) return;
            ShowEvent( result );
            ShowEvent  = null;
        }
        public void OnShowStart()
        {
            Log("OnShowStart");
        }
        public void OnShowSuccess()
        {
            Log("OnShowSuccess");
            LastShowEvent(true);
        }
        public void OnShowFailure()
        {
            Log("OnShowFailure");
            LastShowEvent(false);
        }
        public void OnCloseStart()
        {
            Log("OnCloseStart");
        }
        /// <summary>
        /// Reports the close result, then may start a reload through OnCloseFinally; OnCloseFailure
        /// follows the same order with false.
        /// </summary>
        public void OnCloseSuccess()
        {
            Log("OnCloseSuccess");
            if( CloseEvent != null ) CloseEvent( true );
            OnCloseFinally();
        }
        public void OnCloseFailure()
        {
            Log("OnCloseFailure");
            if( CloseEvent != null ) CloseEvent( false );
            OnCloseFinally();
        }
        /// <summary>
        /// With showLaterLoad set, runs the parameterless Load, which closes the old wrapper and
        /// picks a network again through AdManager.Judge.
        /// </summary>
        protected void OnCloseFinally()
        {
            if( showLaterLoad ) Load();
        }
        public void OnClickAd()
        {
            Log("OnClickAd");
        }
        public void OnLeaveApplication()
        {
            Log("OnLeaveApplication");
        }
        public void OnReturnFromAd()
        {
            Log("OnReturnFromAd");
        }
        #endregion

        #region DebugLog
        /// <summary>
        /// Prefixes each message with the ad type and, using adCompany, the network name from that
        /// type's enum. For example, a Banner with adCompany 0 logs "Banner : Mediation :
        /// OnLoadStart". This relies on the enum order matching the index lists in Load.
        /// </summary>
        private void Log( string add )
        {
            string ret = adType.ToString();
            switch( adType )
            {
                case AdType.Banner      : if(adCompany == 0) ret += " : " + Banner.Mediation.ToString();
                                          if(adCompany == 1) ret += " : " + Banner.Nend.ToString();
                                          if(adCompany == 2) ret += " : " + Banner.InMobi.ToString();
                                          break;
                case AdType.Icon        : if(adCompany == 0) ret += " : " + AdController.Icon.Nend.ToString();
                                          if(adCompany == 1) ret += " : " + AdController.Icon.Aster.ToString();
                                          if(adCompany == 2) ret += " : " + AdController.Icon.GameFeat.ToString();
                                          if(adCompany == 3) ret += " : " + AdController.Icon.DirectTap.ToString();
                                          break;
                case AdType.Rectangle   : break;
                case AdType.Interstitial: if(adCompany == 0) ret += " : " + AdController.Interstitial.AdMob.ToString();
                                          if(adCompany == 1) ret += " : " + AdController.Interstitial.GameFeat.ToString();
                                          if(adCompany == 2) ret += " : " + AdController.Interstitial.Nend.ToString();
                                          if(adCompany == 3) ret += " : " + AdController.Interstitial.ObveZa.ToString();
                                          if(adCompany == 4) ret += " : " + AdController.Interstitial.AppliPromotion.ToString();
                                          if(adCompany == 5) ret += " : " + AdController.Interstitial.Mediation.ToString();
                                          if(adCompany == 6) ret += " : " + AdController.Interstitial.iMobile.ToString();
                                          if(adCompany == 7) ret += " : " + AdController.Interstitial.Zucks.ToString();
                                          if(adCompany == 8) ret += " : " + AdController.Interstitial.AdGeneration.ToString();
                                          break;
                case AdType.Dialog      : if( AdManager.IsConnect )
                                          {
                                              if(adCompany == 0) ret += " : " + AdController.Dialog.AdMob.ToString();
                                              if(adCompany == 1) ret += " : " + AdController.Dialog.Nend.ToString();
                                          }
                                          else
                                          {
                                              if( adAndroidJavaObject == null ) adAndroidJavaObject = new ObveZa(adType, Finally);
                                              ret += " : ObveZa";
                                          }
                                          break;
            }
            Debug.Log( ret + " : " + add );
        }
        #endregion

        #region DialogCallback
        /// <summary>
        /// Dialog button handler that quits the application only when applicationQuit is set.
        /// </summary>
        protected virtual void Positive( string value )
        {
            if( applicationQuit ) Application.Quit();
        }

        /// <summary>
        /// Opens Status.string01 only when openUrl is set and the entry has a non-empty string01.
        /// The neutral button's label comes from string02 in Show.
        /// </summary>
        protected virtual void Neutral( string value )
        {
            if( openUrl && Status != null && !string.IsNullOrEmpty(Status.string01) ) Application.OpenURL( Status.string01 );
        }
        #endregion

        #region Static
        /// <summary>
        /// Walks from the end so that RemoveAt does not shift unvisited items. It prunes entries
        /// that compare equal to null, which includes destroyed Unity objects, and returns early if
        /// the controller is already listed, so each controller appears once.
        /// </summary>
        private static void AddAdControllerList( AdController adController )
        {
            if( adController == null ) return;
            if( AdControllerList == null ) AdControllerList = new List<AdController>();
            for( int i=AdControllerList.Count-1; i>=0; i-- ) 
            {
                if( AdControllerList[i] == null ) AdControllerList.RemoveAt(i);
                else if( AdControllerList[i] == adController ) return;
            }
            AdControllerList.Add( adController ); 
        }

        /// <summary>
        /// Closes every listed controller with this adSetting without removing it, pruning null
        /// entries along the way.
        /// </summary>
        public static void CloseAd( AdSetting adSetting )
        {
            if( AdControllerList == null ) return;
            for( int i=AdControllerList.Count-1; i>=0; i-- )
            {
                if( AdControllerList[i] == null ) AdControllerList.RemoveAt(i);
                else if( AdControllerList[i].adSetting == adSetting ) AdControllerList[i].Close();
            }
        }
        /// <summary>
        /// Closes the matching controllers first, then destroys each one's AdController component,
        /// not its GameObject, and removes it from the list.
        /// </summary>
        public static void RemoveAd( AdSetting adSetting )
        {
            CloseAd( adSetting );
            if( AdControllerList == null ) return;
            for( int i=AdControllerList.Count-1; i>=0; i-- )
            {
                if( AdControllerList[i] == null ) AdControllerList.RemoveAt(i);
                else if( AdControllerList[i].adSetting == adSetting ) 
                { 
                    Destroy( AdControllerList[i] );
                    AdControllerList.RemoveAt(i);
                }
            }
        }
        #endregion

        private void Finally( bool result )
        {
            if( @finally == null ) return;
            @finally( result );
            @finally = null;
        }

        /// <summary>
        /// Closes the last banner even after Close has cleared adAndroidJavaObject. It neither
        /// clears the banner reference nor changes IsLoaded.
        /// </summary>
        public void ForceBannerClose()
        {
            if( adAndroidJavaObjectBanner == null ) return;
            adAndroidJavaObjectBanner.Close();
        }


        #region AndroidJavaObjectImpliment
        /// <summary>
        /// Base wrapper for one network. A subclass names the Java class for each ad type it
        /// supports by overriding the name properties, and overrides the public Load* methods to
        /// append its own ids, which reach Java joined into one string. The public Load* methods do
        /// nothing in the base, so an ad type a subclass does not override makes no Java load call.
        /// </summary>
        public abstract class AdAndroidJavaObject
        {
            /// <summary>
            /// Prefix of every Java class name; AJO appends a dot and the per-type name.
            /// </summary>
            private const string PackageName = "com.obveza.ad";
            /// <summary>
            /// Separator placed between extra arguments when they are joined into the last string
            /// of a load call.
            /// </summary>
            private const string Split       = "_";

            private AndroidJavaObject ajo;
            /// <summary>
            /// Called with false whenever a Java call cannot be made or throws.
            /// </summary>
            private Action<bool> Finally;

            public AdAndroidJavaObject(AdType adType)
            {
                Initialize( adType, null );
            }

            public AdAndroidJavaObject(AdType adType, Action<bool> @finally)
            {
                Initialize( adType, @finally );
            }

            /// <summary>
            /// Null unless a subclass overrides it. A null name leaves className as just the
            /// package prefix and the dot.
            /// </summary>
            protected virtual string Icon         { get; set; }
            protected virtual string Banner       { get; set; }
            protected virtual string Rectangle    { get; set; }
            protected virtual string Interstitial { get; set; }
            protected virtual string Dialog       { get; set; }

            public AdType AdType { get; private set; }
            /// <summary>
            /// A new GUID for each wrapper, sent as the second value of every load call.
            /// </summary>
            public string Id     { get; private set; }
            /// <summary>
            /// Creates the Java object on first use from PackageName, a dot and the class name for
            /// AdType. If construction throws, the error is swallowed, a message is logged and null
            /// is returned. Because ajo stays null, the next access tries again.
            /// </summary>
            private AndroidJavaObject AJO
            {
                get
                {
                    if(ajo == null)
                    {
                        string className = PackageName + ".";
                        switch( AdType )
                        {
                            case AdType.Icon        : className += Icon;         break;
                            case AdType.Banner      : className += Banner;       break;
                            case AdType.Rectangle   : className += Rectangle;    break;
                            case AdType.Interstitial: className += Interstitial; break;
                            case AdType.Dialog      : className += Dialog;       break;
                        }
                        try   { ajo = new AndroidJavaObject(className); }
                        catch {}
                        if( ajo == null ) Debug.Log("Cross.Android.Ad.AdController." + "AdAndroidJavaObject.AJO : \"" + className + "\" not exist.");
                    }
                    return ajo;
                }
            }
            
            private void Initialize( AdType adType, Action<bool> @finally )
            {
                AdType   = adType;
                Finally  = @finally;
                Id       = Guid.NewGuid().ToString();
            }

            /// <summary>
            /// The base versions of the public Load* methods do nothing. The protected overloads
            /// below send the actual load call with the subclass's extra arguments.
            /// </summary>
            public virtual void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut)
            {
            }

            protected void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut, params object[] args)
            {
                // Java receives seven values: the manager name, Id, show, progress, limit, timeOut
                // and the joined extras string.
                Call("load", ToObjectArray(manager, Id, show, progress, limit, timeOut, args ));
            }

            public virtual void LoadBanner(GameObject manager, Square square)
            {
            }

            protected void LoadBanner(GameObject manager, Square square, params object[] args)
            {
                // Java receives seven values: the manager name, Id, left, top, right, bottom and
                // the joined extras. Icon and rectangle loads use the same layout.
                Call("load", ToObjectArray(manager, Id, square.left, square.top, square.right, square.bottom, args ));
            }

            public virtual void LoadIcon(GameObject manager, Square square)
            {
            }

            protected void LoadIcon(GameObject manager, Square square, params object[] args)
            {
                Call("load", ToObjectArray(manager, Id, square.left, square.top, square.right, square.bottom, args ));
            }

            public virtual void LoadRectangle(GameObject manager, Square square)
            {
            }

            protected void LoadRectangle(GameObject manager, Square square, params object[] args)
            {
                Call("load", ToObjectArray(manager, Id, square.left, square.top, square.right, square.bottom, args ));
            }

            public virtual void LoadDialog(GameObject manager)
            {
            }

            protected void LoadDialog(GameObject manager, params object[] args)
            {
                // Java receives only three values: the manager name, Id and the joined extras.
                Call("load", ToObjectArray(manager, Id, args ));
            }

            /// <summary>
            /// Banner, icon, rectangle and plain interstitial shows send no arguments; only the
            /// three-argument interstitial overload sends progress, limit and timeOut.
            /// </summary>
            public virtual void ShowInterstitial()
            {
                Call("show", new object[0]);
            }

            public virtual void ShowInterstitial( bool progress, float limit, float timeOut)
            {
                Call("show", new object[]{progress, limit, timeOut});
            }

            public virtual void ShowBanner()
            {
                Call("show", new object[0]);
            }

            public virtual void ShowIcon()
            {
                Call("show", new object[0]);
            }

            public virtual void ShowRectangle()
            {
                Call("show", new object[0]);
            }

            /// <summary>
            /// Flattens the dialog into 15 values: the icon as an int, the title and the message,
            /// then the text, GameObject name, method and value for the positive, neutral and
            /// negative buttons in that order. A null button or GameObject becomes empty strings. A
            /// null dialog returns without any call, so Finally is not triggered either.
            /// </summary>
            public virtual void ShowDialog(AlertDialog alertDialog)
            {
                if(alertDialog == null) return;
                string positiveText          = string.Empty;
                string positiveGameObject    = string.Empty;
                string positiveMethod        = string.Empty;
                string positiveValue         = string.Empty;
                string neutralText           = string.Empty;
                string neutralGameObject     = string.Empty;
                string neutralMethod         = string.Empty;
                string neutralValue          = string.Empty;
                string negativeText          = string.Empty;
                string negativeGameObject    = string.Empty;
                string negativeMethod        = string.Empty;
                string negativeValue         = string.Empty;
                if(alertDialog.positiveButton != null)
                {
                    positiveText       = alertDialog.positiveButton.text;
                    positiveGameObject = alertDialog.positiveButton.gameObject != null ? alertDialog.positiveButton.gameObject.name : string.Empty;
                    positiveMethod     = alertDialog.positiveButton.method;
                    positiveValue      = alertDialog.positiveButton.value;
                }
                if(alertDialog.neutralButton != null)
                {
                    neutralText        = alertDialog.neutralButton.text;
                    neutralGameObject  = alertDialog.neutralButton.gameObject != null ? alertDialog.neutralButton.gameObject.name : string.Empty;
                    neutralMethod      = alertDialog.neutralButton.method;
                    neutralValue       = alertDialog.neutralButton.value;
                }
                if(alertDialog.negativeButton != null)
                {
                    negativeText       = alertDialog.negativeButton.text;
                    negativeGameObject = alertDialog.negativeButton.gameObject != null ? alertDialog.negativeButton.gameObject.name : string.Empty;
                    negativeMethod     = alertDialog.negativeButton.method;
                    negativeValue      = alertDialog.negativeButton.value;
                }
                Call("show", ToObjectArray(
                                            (int)alertDialog.icon,
                                            alertDialog.title,
                                            alertDialog.message,
                                            positiveText,
                                            positiveGameObject,
                                            positiveMethod,
                                            positiveValue,
                                            neutralText,
                                            neutralGameObject,
                                            neutralMethod,
                                            neutralValue,
                                            negativeText,
                                            negativeGameObject,
                                            negativeMethod,
                                            negativeValue
                                            ));
            }

            public virtual void Close()
            {
                Call("close", new object[0]);
            }

            /// <summary>
            /// Returns true only when the Java object exists and the call did not throw. On false,
            /// the wrapper's Finally gets false, which is how Java-side failures end a Play run
            /// even when no On... callback arrives.
            /// </summary>
            protected bool Call(string methodName, params object[] args)
            {
                bool ret = false;
                if( AJO != null )
                {
                    try   { 
                                AJO.Call(methodName, args);
                                ret = true;
                            }
                    catch { Debug.Log("Cross.Android.Ad.AdController." + "AdAndroidJavaObject.Call : \"" + PackageName + "." + methodName + "\" not exist."); }
                }

                if( ret == false && Finally != null ) Finally( ret );
                return ret;
            }
            
            /// <summary>
            /// Builds the positional argument list for a positioned load. The extras become one
            /// string with Split between them: ("123", "abc") gives "123_abc", a null entry adds
            /// nothing but keeps its separator so (null, "x") gives "_x", and no extras or a null
            /// array give an empty string.
            /// </summary>
            private object[] ToObjectArray
                (
                GameObject manager, 
                string     id, 
                int        left, 
                int        top, 
                int        right, 
                int        bottom,
                params     object[] args
                )
            {
                List<object> list = new List<object>();
                // A null manager is sent as an empty name.
                list.Add( manager == null ? string.Empty : manager.name );
                list.Add( id );
                list.Add( left );
                list.Add( top );
                list.Add( right );
                list.Add( bottom );
                string parameters = string.Empty;
                if( args != null && args.Length > 0 )
                {
                    for( int i=0, n=args.Length; i<n; i++ )
                    {
                        if( i > 0 )             parameters += Split;
                        if( args[i] != null )   parameters += args[i].ToString();
                    }
                }
                list.Add(parameters);
                return list.ToArray();
            }
            
            /// <summary>
            /// Interstitial layout: the show, progress, limit and timeout values sit between Id and
            /// the joined extras.
            /// </summary>
            private object[] ToObjectArray
                (
                GameObject manager, 
                string     id, 
                bool       show,
                bool       progress,
                float      limit,
                float      timeOut,
                params     object[] args
                )
            {
                List<object> list = new List<object>();
                list.Add( manager == null ? string.Empty : manager.name );
                list.Add( id );
                list.Add( show );
                list.Add( progress );
                list.Add( limit );
                list.Add( timeOut );
                string parameters = string.Empty;
                if( args != null && args.Length > 0 )
                {
                    for( int i=0, n=args.Length; i<n; i++ )
                    {
                        if( i > 0 )             parameters += Split;
                        if( args[i] != null )   parameters += args[i].ToString();
                    }
                }
                list.Add(parameters);
                return list.ToArray();
            }
            
            /// <summary>
            /// Same layout as the interstitial one, without the show value.
            /// </summary>
            private object[] ToObjectArray
                (
                GameObject manager, 
                string     id, 
                bool       progress,
                float      limit,
                float      timeOut,
                params     object[] args
                )
            {
                List<object> list = new List<object>();
                list.Add( manager == null ? string.Empty : manager.name );
                list.Add( id );
                list.Add( progress );
                list.Add( limit );
                list.Add( timeOut );
                string parameters = string.Empty;
                if( args != null && args.Length > 0 )
                {
                    for( int i=0, n=args.Length; i<n; i++ )
                    {
                        if( i > 0 )             parameters += Split;
                        if( args[i] != null )   parameters += args[i].ToString();
                    }
                }
                list.Add(parameters);
                return list.ToArray();
            }
            
            /// <summary>
            /// Dialog load layout: the manager name, Id and the joined extras.
            /// </summary>
            private object[] ToObjectArray
                (
                GameObject                       manager, 
                string                           id, 
                params     object[]              args
                )
            {
                List<object> list = new List<object>();
                list.Add( manager == null ? string.Empty : manager.name );
                list.Add( id );
                string parameters = string.Empty;
                if( args != null && args.Length > 0 )
                {
                    for( int i=0, n=args.Length; i<n; i++ )
                    {
                        if( i > 0 )             parameters += Split;
                        if( args[i] != null )   parameters += args[i].ToString();
                    }
                }
                list.Add(parameters);
                return list.ToArray();
            }

            /// <summary>
            /// Layout for ShowDialog. Unlike the load layouts, it has no manager name, Id or joined
            /// extras. The values are positional, so their order here is the order Java receives.
            /// </summary>
            private object[] ToObjectArray(
                                        int           iconId,
                                        string        title,
                                        string        message,
                                        string        positiveText,
                                        string        positiveGameObject,
                                        string        positiveMethod,
                                        string        positiveValue,
                                        string        neutralText,
                                        string        neutralGameObject,
                                        string        neutralMethod,
                                        string        neutralValue,
                                        string        negativeText,
                                        string        negativeGameObject,
                                        string        negativeMethod,
                                        string        negativeValue
                                        )
            {
                List<object> list = new List<object>();
                list.Add( iconId );
                list.Add( title );
                list.Add( message );
                list.Add( positiveText );
                list.Add( positiveGameObject );
                list.Add( positiveMethod );
                list.Add( positiveValue );
                list.Add( neutralText );
                list.Add( neutralGameObject );
                list.Add( neutralMethod );
                list.Add( neutralValue );
                list.Add( negativeText );
                list.Add( negativeGameObject );
                list.Add( negativeMethod );
                list.Add( negativeValue );
                return list.ToArray();
            }
        }
        #endregion

        #region Square
        /// <summary>
        /// Pixel rectangle in screen coordinates counted from the top left, as produced by
        /// AdSquare; a default Square has all four values at zero.
        /// </summary>
        public struct Square
        {
            public int left  ;
            public int top   ;
            public int right ;
            public int bottom;
            public Square( int left, int top, int right, int bottom )
            {
                this.left   = left  ;
                this.top    = top   ;
                this.right  = right ;
                this.bottom = bottom;
            }
        }
        #endregion

        #region 媒体ImpLiment
        /// <summary>
        /// Supports banner and interstitial, with the ad unit id taken from
        /// AdManager.AdInfomationData. When that data is null, the load returns without calling
        /// Java, so neither the wrapper's Finally nor a load callback is triggered on this path.
        /// </summary>
        public class Mediation : AdAndroidJavaObject
        {
            public Mediation(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }

            protected override string Banner
            {
                get
                {
                    return "MediationBunnerManager";
                }
            }

            protected override string Interstitial
            {
                get
                {
                    return "MediationInterstitialManager";
                }
            }

            public override void LoadBanner(GameObject manager, Square square)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadBanner(manager, square, AdManager.AdInfomationData.mediation.banner.adUnitId);
            }

            public override void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadInterstitial(manager, show, progress, limit, timeOut, AdManager.AdInfomationData.mediation.interstitial.adUnitId);
            }
        }

        /// <summary>
        /// Supports interstitial and dialog. The dialog load sends the ad unit id and the dialog
        /// size cast to int as two extras, joined by Split.
        /// </summary>
        public class AdMob : AdAndroidJavaObject
        {
            public AdMob(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }

            protected override string Interstitial
            {
                get
                {
                    return "AdMobInterstitial";
                }
            }
            
            protected override string Dialog
            {
                get
                {
                    return "AdMobDialog";
                }
            }

            public override void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadInterstitial(manager, show, progress, limit, timeOut, AdManager.AdInfomationData.adMob.interstitial.adUnitId);
            }

            public override void LoadDialog(GameObject manager)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadDialog(manager, AdManager.AdInfomationData.adMob.dialog.adUnitId, (int)AdManager.AdInfomationData.adMob.dialog.size);
            }
        }

        /// <summary>
        /// Supports banner, interstitial, icon and dialog. Every load sends the spot id and the API
        /// key as two extras, so Java receives them as one string joined by Split.
        /// </summary>
        public class Nend : AdAndroidJavaObject
        {
            public Nend(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }
            protected override string Banner
            {
                get
                {
                    return "NendBanner";
                }
            }

            protected override string Interstitial
            {
                get
                {
                    return "NendInterstitial";
                }
            }
            
            protected override string Icon
            {
                get
                {
                    return "NendIcon";
                }
            }
            
            protected override string Dialog
            {
                get
                {
                    return "NendDialog";
                }
            }
            
            public override void LoadBanner(GameObject manager, Square square)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadBanner(manager, square, AdManager.AdInfomationData.nend.banner.spotID, AdManager.AdInfomationData.nend.banner.apiKey);
            }

            public override void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadInterstitial(manager, show, progress, limit, timeOut, AdManager.AdInfomationData.nend.interstitial.spotID, AdManager.AdInfomationData.nend.interstitial.apiKey);
            }

            public override void LoadIcon(GameObject manager, Square square)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadIcon(manager, square, AdManager.AdInfomationData.nend.icon.spotID, AdManager.AdInfomationData.nend.icon.apiKey);
            }

            public override void LoadDialog(GameObject manager)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadDialog(manager, AdManager.AdInfomationData.nend.dialog.spotID, AdManager.AdInfomationData.nend.dialog.apiKey);
            }
        }

        /// <summary>
        /// Icon only, sending the media code as its single extra.
        /// </summary>
        public class Aster : AdAndroidJavaObject
        {
            public Aster(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }

            protected override string Icon
            {
                get
                {
                    return "AsterIcon";
                }
            }
            
            public override void LoadIcon(GameObject manager, Square square)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadIcon(manager, square, AdManager.AdInfomationData.aster.icon.mediaCode);
            }
        }

        /// <summary>
        /// Supports interstitial and icon. The interstitial load sends no extras, so its last value
        /// is an empty string, but it still requires AdManager.AdInfomationData. The icon load
        /// sends the span setting.
        /// </summary>
        public class GameFeat : AdAndroidJavaObject
        {
            public GameFeat(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }

            protected override string Interstitial
            {
                get
                {
                    return "GameFeatInterstitial";
                }
            }

            protected override string Icon
            {
                get
                {
                    return "GameFeatIcon";
                }
            }
            
            public override void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadInterstitial(manager, show, progress, limit, timeOut, null);
            }
            
            public override void LoadIcon(GameObject manager, Square square)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadIcon(manager, square, AdManager.AdInfomationData.gameFeat.icon.span);
            }
        }

        /// <summary>
        /// Icon only, sending the app code as its single extra.
        /// </summary>
        public class DirectTap : AdAndroidJavaObject
        {
            public DirectTap(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }

            protected override string Icon
            {
                get
                {
                    return "DirectTapIcon";
                }
            }
            
            public override void LoadIcon(GameObject manager, Square square)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadIcon(manager, square, AdManager.AdInfomationData.directTap.icon.appCode);
            }
        }

        /// <summary>
        /// Supports interstitial and dialog. The interstitial load sends Url as its extra and,
        /// unlike the other wrappers, does not check AdManager.AdInfomationData. Url is set only by
        /// the three-argument constructor, which Load uses for interstitial index 3.
        /// </summary>
        public class ObveZa : AdAndroidJavaObject
        {
            public ObveZa(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }

            public ObveZa(AdType adType, string url, Action<bool> @finally) : base(adType, @finally)
            {
                this.Url = url;
            }

            protected override string Interstitial
            {
                get
                {
                    return "ObveZaInterstitial";
                }
            }
            
            protected override string Dialog
            {
                get
                {
                    return "AdDialogNormal";
                }
            }

            protected string Url { get; private set; }
            
            public override void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut)
            {
                LoadInterstitial(manager, show, progress, limit, timeOut, this.Url);
            }
        }

        /// <summary>
        /// Interstitial only, and it goes through APUnityPlugin instead of a Java object.
        /// ShowInterstitial builds an APUnityPluginSetting with isClose set to true and the Android
        /// app key, then calls ShowAppliPromotionWall, so Call and Finally are not involved.
        /// </summary>
        public class AppliPromotion : AdAndroidJavaObject
        {
            public AppliPromotion(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }
            
            public override void ShowInterstitial()
            {
                if(AdManager.AdInfomationData == null) return;
                APUnityPluginSetting setting = new APUnityPluginSetting();
                setting.setParam(APUnityPluginSetting.isClose, true);
                setting.setParam(APUnityPluginSetting.AndroidAppKey, AdManager.AdInfomationData.appliPromotion.interstitial.androidAppKey);
                APUnityPlugin.ShowAppliPromotionWall(setting);
            }
        }

        /// <summary>
        /// Banner only, sending the app id as its single extra.
        /// </summary>
        public class InMobi : AdAndroidJavaObject
        {
            public InMobi(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }
            
            protected override string Banner
            {
                get
                {
                    return "InMobiBanner";
                }
            }
            
            public override void LoadBanner(GameObject manager, Square square)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadBanner(manager, square, AdManager.AdInfomationData.inMobi.banner.appId);
            }
        }

        /// <summary>
        /// Interstitial only, sending the publisher id, media id and spot id as three extras joined
        /// by Split.
        /// </summary>
        public class iMobile : AdAndroidJavaObject
        {
            public iMobile(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }
            
            protected override string Interstitial
            {
                get
                {
                    return "iMobileInterstitial";
                }
            }
            
            public override void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadInterstitial(manager, show, progress, limit, timeOut,
                                AdManager.AdInfomationData.imobile.interstitial.publisherID,
                                AdManager.AdInfomationData.imobile.interstitial.mediaId,
                                AdManager.AdInfomationData.imobile.interstitial.spotId
                                );
            }
        }

        /// <summary>
        /// Interstitial only, sending the media id as its single extra.
        /// </summary>
        public class Zucks : AdAndroidJavaObject
        {
            public Zucks(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }
            
            protected override string Interstitial
            {
                get
                {
                    return "ZucksInterstitial";
                }
            }
            
            public override void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut)
            {
                if(AdManager.AdInfomationData == null) return;
                LoadInterstitial(manager, show, progress, limit, timeOut,
                                AdManager.AdInfomationData.zucks.interstitial.mediaId
                                );
            }
        }

        public class AdGeneration : AdAndroidJavaObject
        {
            public AdGeneration(AdType adType, Action<bool> @finally) : base(adType, @finally)
            {
            }
            
            public override void LoadInterstitial(GameObject manager, bool show, bool progress, float limit, float timeOut)
            {
            }
            
            public override void ShowInterstitial()
            {
            }
        }
        #endregion

        #region Enum
        /// <summary>
        /// Selects the Load, Show and Java class name branches throughout the file.
        /// </summary>
        public enum AdType
        {
            Icon, Banner, Rectangle, Interstitial, Dialog,
        }
        /// <summary>
        /// Returned by SelectedCompany; None means no wrapper is loaded.
        /// </summary>
        public enum Company
        {
            None, Mediation, AdMob, Nend, Aster, GameFeat, DirectTap, ObveZa, AppliPromotion, InMobi, iMobile, Zucks, AdGeneration,
        }
        /// <summary>
        /// The order of this enum and the three below matches each network's index in the Load
        /// switch for that ad type, and Log relies on it to print the network name. Reorder an enum
        /// only together with its index list in Load.
        /// </summary>
        public enum Banner
        {
            Mediation, Nend, InMobi,
        }
        public enum Icon
        {
            Nend, Aster, GameFeat, DirectTap,
        }
        public enum Interstitial
        {
            AdMob, GameFeat, Nend, ObveZa, AppliPromotion, Mediation, iMobile, Zucks, AdGeneration,
        }
        public enum Dialog
        {
            AdMob, Nend,
        }
        #endregion
    }
}
