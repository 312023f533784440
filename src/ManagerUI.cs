/*
 * Runs the in-game HUD and the overlay screens. It shows score, coins and mode labels, life icons,
 * and bonus icons whose grid children stay index-aligned with the sprites array. It also shows and
 * hides the pause, good-job, game-over, fail-challenge and second-chance panels by moving them on
 * or off screen. ManagerGame.Instance.pause is the shared switch: each panel method flips it and
 * freezes Time.timeScale, while Update slides the pause panel, swaps music, and restores time only
 * after the slide-out ends. Play Games sign-in state recolours two parallel label sets. The
 * rewarded-ad buttons lead either to a continue or to the game-over or fail panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerUI : MonoBehaviour {

    /*
     * HUD BEGIN
     */ 
	public UILabel lblScore;
    /// <summary>
    /// disableLabels hides these HUD labels together while an end-of-level or continue panel is up,
    /// and enableLabels shows them again.
    /// </summary>
    public UILabel lblCoins;
    public UILabel lblMode;
    public UILabel titleScore;
    public UISprite titleCoins;
    /*
     * HUD END
     */

    private static ManagerUI instance;

    /*
     * HUD BONUS BEGIN
     */
    public UIPanel pnlBonus;
    /// <summary>
    /// Number of live bonus slots. For each i below it, sprites[i] is the sprite of the i-th child
    /// of gridItems, and removeBonus and blink depend on that match.
    /// </summary>
    private int var_nb_bonus;
    /// <summary>
    /// Replaced in Awake by a ten-slot array. addBonus writes without a bound check, so no more
    /// than ten bonuses may be live at once.
    /// </summary>
    public UISprite[] sprites;
    /// <summary>
    /// Slide progress of the pause panel, from 0 (off screen) to 1 (fully in). It moves 0.05 per
    /// frame, so a full slide takes about 20 frames. Mathf.Lerp clamps its t, so a slight float
    /// overshoot past 1 or below 0 cannot push the panel past its end positions.
    /// </summary>
    public float pauseFactor;
    public UIGrid gridLife;
    public UIGrid gridItems;
    public UISprite spriteLife;
    public UISprite spriteItem;
    /// <summary>
    /// blink toggles VAR_BLINK_TIME / VAR_BLINKS_FREQ times, one toggle per VAR_BLINKS_FREQ
    /// seconds. The int is promoted to float, so 3 / 0.5 gives 6 toggles over about 3 seconds. An
    /// even count leaves the icon in the state it started in.
    /// </summary>
    public int VAR_BLINK_TIME = 3;
    public float VAR_BLINKS_FREQ = 0.5f;
    /*
     * HUD BONUS END
     */ 

    public UIPanel slider;
    /// <summary>
    /// Each panel is shown by moving it to (0, 600) and hidden by moving its x to HIDE, which is
    /// -1000. Every show method places all five panels, so only one stays in view.
    /// </summary>
    public UIPanel panelPause;
    public UIPanel panelGoodJob;
    public UIPanel panelGameOver;
    public UIPanel panelFailChallenge;
    public UIPanel panelSecondChance;

    /// <summary>
    /// True while the pause music has not been started. Update clears it when the pause slide
    /// completes and sets it again after the in-game music is restored, so each music swap runs
    /// once per pause.
    /// </summary>
    public bool pauseLoaded;

    /// <summary>
    /// These shop buttons carry LabelAvailable and SpriteAvailable children, which show a badge
    /// with ManagerShop's count of available items.
    /// </summary>
    public GameObject btnShopChallenge;
    public GameObject btnShopArcade;

    /*
     * GPGS V2
     */
    public bool isPaused = false;

    /// <summary>
    /// These labels and gpgsButton belong to one menu, and the *Arcade fields below are a second
    /// copy. playGamesConnect and playGameDisconnectNoTrack always update both sets together.
    /// </summary>
    public UILabel labelConnectGooglePlus;
    public UILabel labelAchievements;
    public UILabel labelLeaderboards;
    public UILabel labelQuest;
    public UILabel labelGift;
    public GPGSButton gpgsButton;

    public UILabel labelConnectGooglePlusArcade;
    public UILabel labelAchievementsArcade;
    public UILabel labelLeaderboardsArcade;
    public UILabel labelQuestArcade;
    public UILabel labelGiftArcade;
    public GPGSButton gpgsButtonArcade;
    
    /*
     * END
     */

    private int HIDE = -1000;

    /// <summary>
    /// Returns the ManagerUI whose Awake ran last. It stays null until some Awake has run.
    /// </summary>
    public static ManagerUI Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Puts the HUD in its starting state and registers the singleton. pauseLoaded starts true so
    /// that the first completed pause slide starts the pause music.
    /// </summary>
    public void Awake()
    {
        pauseFactor = 0f;
        var_nb_bonus = 0;
        lblScore.text = "0";
        isPaused = false;
        instance = this;
        // Any array assigned in the inspector is discarded here in favour of an empty ten-slot
        // one.
        sprites = new UISprite[10];
        pauseLoaded = true;
    }

    void Start()
    {
        // If a sign-in survives from an earlier session, the labels switch to their connected look
        // at once.
        if( AndroidPlugin.GameServices.isSignedIn())
        {
            playGamesConnect();
        }
    }

    /*
     * Update used to slide the pause panel in and out
     */
    void Update()
    {
        // While paused, the panel slides in. Once fully in, the pause music starts a single time.
        // While not paused, it slides out and the in-game music comes back.
        if( ManagerGame.Instance.pause)
        {
            if( pauseFactor < 1)
            {
                pauseFactor+= 0.05f;
                // The panel's y follows Lerp(400, -340, pauseFactor). For example, pauseFactor 0.5
                // gives 400 + (-740 × 0.5) = 30.
                slider.transform.localPosition = new Vector3(0f, Mathf.Lerp( 400f, -340f, pauseFactor), -3f);
            }
            else
            {
                // isPaused turns true only after the slide-in finishes, not at the moment
                // ManagerGame.pause is set.
                isPaused = true;
                if( pauseLoaded)
                {
                    pauseLoaded = false;
                    ManagerSounds.Instance.stopMusic( 0f);
                    ManagerSounds.Instance.playMusic( SoundType.MusicPause, 0f);
                }
            }
        }
        else
        {
            if( pauseFactor > 0f)
            {
                pauseFactor-= 0.05f;
                slider.transform.localPosition = new Vector3( 0f, Mathf.Lerp( 400f, -340f, pauseFactor), -3f);
            }
            else
            {
                isPaused = false;
                // pauseLoaded starts true in Awake, so this music swap only runs after a pause was
                // fully shown. Time.timeScale goes back to 1 only here, after the slide-out ends,
                // even when the pause was left before its panel had slid in.
                // Resuming from togglePause keeps the game frozen until then.
                if( !pauseLoaded)
                {
                    ManagerSounds.Instance.stopMusic( 0f);
                    ManagerSounds.Instance.playFade2Music( SoundType.MusicIngame, 1f);
                    pauseLoaded = true;
                }          
                Time.timeScale = 1;
            }
        }
    }
		
	/// <summary>
	/// ManagerVars holds pack and level zero-based, and they are shown one-based. current_pack 0
	/// with current_level 4 displays "1 - 5".
	/// </summary>
	public void setLevel()
	{
        if( ManagerGame.Instance.isArcade)
        {
            lblMode.text = TextManager.GetText( "Arcade");
        }
        else
        {
            int pack = ManagerVars.Instance.current_pack + 1;
            int level = ManagerVars.Instance.current_level + 1;
            lblMode.text = pack + " - " + level;
        }
	}

    /// <summary>
    /// Activates the first _life children of gridLife and deactivates the rest. Zero or a negative
    /// value hides them all, and a value above the child count shows them all. The grid is then
    /// laid out at once.
    /// </summary>
    public void setLife( int _life)
    {
        for( int i=0 ; i<gridLife.transform.childCount ; i++)
        {
            if( i < _life)
            {
                gridLife.transform.GetChild( i).gameObject.SetActiveRecursively( true);
            }
            else
            {
                gridLife.transform.GetChild( i).gameObject.SetActiveRecursively( false);
            }
        }
        gridLife.repositionNow = true;
        gridLife.Reposition();
    }

    public void removeLife()
    {
        // Hides the child whose index equals ManagerGame's current var_life. With var_life 2 the
        // third icon (index 2) goes off, leaving the same icons on as setLife(2).
        gridLife.transform.GetChild( ManagerGame.Instance.var_life).gameObject.SetActiveRecursively( false);
    }

    /// <summary>
    /// Shows the score and restarts the label's first two TweenScale components. Each is disabled,
    /// reset and enabled again, so the pop replays even when one is still running. The label needs
    /// at least two TweenScale components.
    /// </summary>
    public void setScore( int _score)
    {
        lblScore.text = "" + _score;
        lblScore.GetComponents<TweenScale>()[0].enabled = false;
        lblScore.GetComponents<TweenScale>()[0].Reset();
        lblScore.GetComponents<TweenScale>()[0].enabled = true;
        lblScore.GetComponents<TweenScale>()[1].enabled = false;
        lblScore.GetComponents<TweenScale>()[1].Reset();
        lblScore.GetComponents<TweenScale>()[1].enabled = true;
    }	

    /// <summary>
    /// Same restart of two TweenScale pops as setScore, applied to the coin label.
    /// </summary>
    public void setCoins( int _coins)
    {
        lblCoins.text = "" + _coins;
        lblCoins.GetComponents<TweenScale>()[0].enabled = false;
        lblCoins.GetComponents<TweenScale>()[0].Reset();
        lblCoins.GetComponents<TweenScale>()[0].enabled = true;
        lblCoins.GetComponents<TweenScale>()[1].enabled = false;
        lblCoins.GetComponents<TweenScale>()[1].Reset();
        lblCoins.GetComponents<TweenScale>()[1].enabled = true;
    }	

    /// <summary>
    /// Clones the spriteItem template, names it after the item's HUD material and parents it under
    /// gridItems. The new child comes last among gridItems' children, which matches index
    /// var_nb_bonus in sprites. repositionNow asks the grid to lay itself out again.
    /// </summary>
    public void addBonus( ManagerItems.ClassItem item)
    {
        UISprite uispr = (UISprite)Instantiate(spriteItem);

        uispr.spriteName = item.materialHUD.name;
        uispr.transform.parent = gridItems.transform;
        uispr.transform.localScale = new Vector3( 36, 36, 1);
        gridItems.repositionNow = true;

        sprites[var_nb_bonus] = uispr;
        var_nb_bonus += 1;
    }

    /// <summary>
    /// Removes every bonus whose sprite name matches, not just the first one. DestroyImmediate
    /// detaches the child at once, so GetChild(i) stays aligned with the shifted sprites array
    /// within the same frame. The i-- makes the same index be checked again after the shift.
    /// Example: [A,B,A] with A removed becomes [B,A] with i back at 0. B is kept, the A now at
    /// index 1 is removed, and [B] is left.
    /// </summary>
    public void removeBonus( ManagerItems.ClassItem item)
    {
        for( int i=0 ; i<var_nb_bonus ; i++)
        {
            if( sprites[i].spriteName.Equals( item.materialHUD.name))
            {
                DestroyImmediate( gridItems.transform.GetChild( i).gameObject);
                for( int j=i+1 ; j<var_nb_bonus ; j++)
                {
                    // Shifting down leaves a stale reference in the last old slot. No loop reads
                    // it because every loop stops at var_nb_bonus.
                    sprites[j-1] = sprites[j];
                }
                var_nb_bonus -= 1;
                i--;
            }
        } 
        gridItems.Reposition();
        gridItems.repositionNow = true;
    }

    /// <summary>
    /// Coroutine that flashes every icon matching the item. WaitForSeconds runs on scaled time, so
    /// while Time.timeScale is 0 the blinking holds. Icons are matched by name on each tick, so
    /// removals or shifts during the blink are handled. If no icon matches, a tick changes nothing.
    /// </summary>
    public IEnumerator blink( ManagerItems.ClassItem item)
    {
        int j = 0;
        while( j < VAR_BLINK_TIME/VAR_BLINKS_FREQ )
        {
            yield return new WaitForSeconds( VAR_BLINKS_FREQ);
            for( int i=0 ; i<var_nb_bonus ; i++)
            {
                if( sprites[i].spriteName.Equals( item.materialHUD.name))
                {
                    gridItems.transform.GetChild( i).gameObject.GetComponent<UISprite>().enabled = !gridItems.transform.GetChild( i).gameObject.GetComponent<UISprite>().enabled;
                }
            }         
            j+= 1;
        }

    }

    /// <summary>
    /// Does nothing unless ManagerGame reports play in progress. Pausing shows the ad, sets pause,
    /// freezes time and saves. Resuming only clears pause, re-shows the HUD labels and hides the
    /// ad, and Update restores the time scale after the slide-out. Pausing here does not hide the
    /// labels.
    /// </summary>
    public void togglePause()
    {
        if( !ManagerGame.Instance.isPlaying)
        {
            return;
        }

        // panelPause is put in place and the other panels are moved off whichever way the toggle
        // goes.
        panelPause.transform.localPosition = new Vector3( 0, 600, 0);
        panelGoodJob.transform.localPosition = new Vector3( HIDE, 0);
        panelGameOver.transform.localPosition = new Vector3( HIDE, 0);
        panelFailChallenge.transform.localPosition = new Vector3( HIDE, 0);
        panelSecondChance.transform.localPosition = new Vector3( HIDE, 0);
        if( !ManagerGame.Instance.pause)
        {
            PluginScript.Instance.movePub( AdPos.BOT_LEFT);
            if( !ManagerVars.Instance.isKillPub())
            {
                PluginScript.Instance.showPub( 1);
            }
            ManagerGame.Instance.pause = true;
            Time.timeScale = 0;
            ManagerGame.Instance.save();
        }
        else
        {
            enableLabels();
            PluginScript.Instance.hidePub();
            ManagerGame.Instance.pause = false;
        }
    }

    /// <summary>
    /// Plays the first star sound only while ManagerGame reports a pause, which covers the end
    /// screens, so calls made during play stay silent.
    /// </summary>
    public void star1()
    {
        if( ManagerGame.Instance.pause)
        {
            ManagerSounds.Instance.playSound( SoundType.SoundStar1);
        }        
    }

    /// <summary>
    /// Same pause-gated sound as star1, for the second star.
    /// </summary>
    public void star2()
    {
        if( ManagerGame.Instance.pause)
        {
            ManagerSounds.Instance.playSound( SoundType.SoundStar2);
        }        
    }

    /// <summary>
    /// Same pause-gated sound as star1, for the third star.
    /// </summary>
    public void star3()
    {
        if( ManagerGame.Instance.pause)
        {
            ManagerSounds.Instance.playSound( SoundType.SoundStar3);
        }        
    }

    /// <summary>
    /// Saves, shows the good-job panel and awards stars from the remaining lives. All three stars
    /// start at scale zero and visible, and the var_life checks then hide some. Three or more lives
    /// shows three stars, 2 shows two, 1 shows one, and 0 or fewer shows none.
    /// </summary>
    public void showGoodJob()
    {      
        ManagerGame.Instance.save();
        panelPause.transform.localPosition = new Vector3( HIDE, 0);
        panelGoodJob.transform.localPosition = new Vector3( 0, 600, -4);
        panelGameOver.transform.localPosition = new Vector3( HIDE, 0);
        panelFailChallenge.transform.localPosition = new Vector3( HIDE, 0);
        panelSecondChance.transform.localPosition = new Vector3( HIDE, 0);

        panelGoodJob.transform.FindChild( "Star1").GetComponent<UISprite>().transform.localScale = Vector3.zero;
        panelGoodJob.transform.FindChild( "Star2").GetComponent<UISprite>().transform.localScale = Vector3.zero;
        panelGoodJob.transform.FindChild( "Star3").GetComponent<UISprite>().transform.localScale = Vector3.zero;

        panelGoodJob.transform.FindChild( "Star1").GetComponent<UISprite>().enabled = true;
        panelGoodJob.transform.FindChild( "Star2").GetComponent<UISprite>().enabled = true;
        panelGoodJob.transform.FindChild( "Star3").GetComponent<UISprite>().enabled = true;

        panelGoodJob.transform.FindChild( "Star1").GetComponent<TweenScale>().enabled = true;
        panelGoodJob.transform.FindChild( "Star2").GetComponent<TweenScale>().enabled = true;
        panelGoodJob.transform.FindChild( "Star3").GetComponent<TweenScale>().enabled = true;

        if( ManagerGame.Instance.var_life <= 2)
        {
            panelGoodJob.transform.FindChild( "Star3").GetComponent<UISprite>().enabled = false;
        }
        if( ManagerGame.Instance.var_life <= 1)
        {
            panelGoodJob.transform.FindChild( "Star2").GetComponent<UISprite>().enabled = false;
        }
        if( ManagerGame.Instance.var_life <= 0)
        {
            panelGoodJob.transform.FindChild( "Star1").GetComponent<UISprite>().enabled = false;
        }

        // Only the stars still visible get their scale tween reset, so each shown star grows from
        // zero again.
        if( panelGoodJob.transform.FindChild( "Star1").GetComponent<UISprite>().enabled)
        {
            panelGoodJob.transform.FindChild( "Star1").GetComponent<TweenScale>().Reset();
            panelGoodJob.transform.FindChild( "Star1").GetComponent<TweenScale>().enabled = true;
        }
        if( panelGoodJob.transform.FindChild( "Star2").GetComponent<UISprite>().enabled)
        {
            panelGoodJob.transform.FindChild( "Star2").GetComponent<TweenScale>().Reset();
            panelGoodJob.transform.FindChild( "Star2").GetComponent<TweenScale>().enabled = true;
        }
        if( panelGoodJob.transform.FindChild( "Star3").GetComponent<UISprite>().enabled)
        {
            panelGoodJob.transform.FindChild( "Star3").GetComponent<TweenScale>().Reset();
            panelGoodJob.transform.FindChild( "Star3").GetComponent<TweenScale>().enabled = true;
        }

        // The panel also works as a toggle. The first call pauses, freezes time, centres the ad
        // and hides the HUD. A call while already paused clears the pause and restores the labels,
        // leaving Time.timeScale for Update to reset.
        if( !ManagerGame.Instance.pause)
        {
            ManagerGame.Instance.pause = true;
            Time.timeScale = 0;
            PluginScript.Instance.movePub( AdPos.CENTER);
            if( !ManagerVars.Instance.isKillPub())
            {
                PluginScript.Instance.showPub( 1);
            }
            disableLabels();
        }
        else
        {
            PluginScript.Instance.hidePub();
            ManagerGame.Instance.pause = false;
            enableLabels();
        }
    }
		
	/// <summary>
	/// Saves, shows the ad without moving it, and fills the game-over panel. The panel shows the
	/// score, the shop badge, and either a new-best notice with a share button or the stored best
	/// with a shop button. isIDTGV forces the shop button and hides sharing.
	/// </summary>
	public void showGameOver()
	{
        ManagerGame.Instance.save();

        if( !ManagerVars.Instance.isKillPub())
        {
            PluginScript.Instance.showPub( 1);
        }

        panelGameOver.transform.FindChild( "Lbl_Score").GetComponent<UILabel>().text = "" + ManagerGame.Instance.var_score;

        string text = "";
        if( ManagerShop.Instance.getAvailableItems() > 0)
        {
            btnShopArcade.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().enabled = true;
            btnShopArcade.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().text = "" + ManagerShop.Instance.getAvailableItems();
            btnShopArcade.transform.FindChild( "SpriteAvailable").GetComponent<UISprite>().enabled = true;
        }
        else
        {
            btnShopArcade.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().enabled = false;
            btnShopArcade.transform.FindChild( "SpriteAvailable").GetComponent<UISprite>().enabled = false;
        }

        // This compares against the stored best before setBestScoreArcade runs below, so a score
        // of 120 against a best of 100 still shows "newbest".
        if( ManagerGame.Instance.var_score > ManagerVars.Instance.best_score_arcade)
        {
            text = TextManager.GetText( "newbest");
            panelGameOver.transform.FindChild( "BtnShare").gameObject.SetActiveRecursively( true);
            btnShopArcade.SetActiveRecursively( false);
        }
        else
        {
            text = TextManager.GetText( "bestscore") + " : " + ManagerVars.Instance.best_score_arcade;
            panelGameOver.transform.FindChild( "BtnShare").gameObject.SetActiveRecursively( false);
            btnShopArcade.SetActiveRecursively( true);
        }

        if( ManagerVars.Instance.isIDTGV)
        {
            panelGameOver.transform.FindChild( "BtnShare").gameObject.SetActiveRecursively( false);
            btnShopArcade.SetActiveRecursively( true);
        }

        panelGameOver.transform.FindChild( "Lbl_BestScore").GetComponent<UILabel>().text = text;
        panelPause.transform.localPosition = new Vector3( HIDE, 0);
        panelGoodJob.transform.localPosition = new Vector3( HIDE, 0);
        panelGameOver.transform.localPosition = new Vector3( 0, 600, -4);
        panelFailChallenge.transform.localPosition = new Vector3( HIDE, 0);
        panelSecondChance.transform.localPosition = new Vector3( HIDE, 0);
        // Only the pausing call records the arcade best and counts an arcade run through
        // addCountArcade. A second call while paused just unpauses.
        if( !ManagerGame.Instance.pause)
        {
            if( ManagerGame.Instance.isArcade)
            {
                ManagerVars.Instance.setBestScoreArcade( ManagerGame.Instance.var_score);
            }    
            disableLabels();
            ManagerGame.Instance.pause = true;
            ManagerCamera.Instance.stopShake();
            Time.timeScale = 0;
            ManagerVars.Instance.addCountArcade();
        }
        else
        {
            enableLabels();
            ManagerGame.Instance.pause = false;
        }
	}

    /// <summary>
    /// Challenge-mode ending. It saves, centres and shows the ad, puts up the fail panel with its
    /// shop badge, and toggles the pause the same way the other panels do. saveGPGSCloud runs
    /// whichever way the toggle went.
    /// </summary>
    public void showFailChallenge()
    {
        ManagerGame.Instance.save();
        PluginScript.Instance.movePub( AdPos.CENTER);
        if( !ManagerVars.Instance.isKillPub())
        {
            PluginScript.Instance.showPub( 1);
        }
        panelPause.transform.localPosition = new Vector3( HIDE, 0);
        panelGoodJob.transform.localPosition = new Vector3( HIDE, 0);
        panelGameOver.transform.localPosition = new Vector3( HIDE, 0);
        panelFailChallenge.transform.localPosition = new Vector3( 0, 600, -4);
        panelSecondChance.transform.localPosition = new Vector3( HIDE, 0);
        if( ManagerShop.Instance.getAvailableItems() > 0)
        {
            btnShopChallenge.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().enabled = true;
            btnShopChallenge.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().text = "" + ManagerShop.Instance.getAvailableItems();
            btnShopChallenge.transform.FindChild( "SpriteAvailable").GetComponent<UISprite>().enabled = true;
        }
        else
        {
            btnShopChallenge.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().enabled = false;
            btnShopChallenge.transform.FindChild( "SpriteAvailable").GetComponent<UISprite>().enabled = false;
        }
        if( !ManagerGame.Instance.pause)
        {
            ManagerGame.Instance.pause = true;
            ManagerCamera.Instance.stopShake();
            Time.timeScale = 0;
            disableLabels();
        }
        else
        {
            enableLabels();
            ManagerGame.Instance.pause = false;
        }
        ManagerVars.Instance.saveGPGSCloud();
    }

	/// <summary>
	/// Hides the ad before loading SceneMenu, which replaces the current scene and this component
	/// with it.
	/// </summary>
	private void LeaveGame()
	{
        PluginScript.Instance.hidePub();
        Application.LoadLevel( "SceneMenu");
    }

    /// <summary>
    /// Destroys the first var_nb_bonus children of gridItems from last to first, so each
    /// GetChild(i) still points at a live child. The count ends at 0 and the sprites entries stay
    /// behind unread.
    /// </summary>
    public void removeAll()
    {
        for( int i=var_nb_bonus-1 ; i>=0 ; i--)
        {
            DestroyImmediate( gridItems.transform.GetChild( i).gameObject);
            var_nb_bonus -= 1;
        } 
        gridItems.Reposition();
        gridItems.repositionNow = true;
    }

    private void disableLabels()
    {
        lblScore.enabled = false;
        lblCoins.enabled = false;
        lblMode.enabled = false;
        titleScore.enabled = false;
        titleCoins.enabled = false;
    }

    private void enableLabels()
    {
        lblScore.enabled = true;
        lblCoins.enabled = true;
        lblMode.enabled = true;
        titleScore.enabled = true;
        titleCoins.enabled = true;
    }

    /*
     * GPGS V2
     */

    public void connectGooglePlus()
    {
        // When signed out, this starts a sign-in and leaves the labels unchanged. When signed in,
        // it signs out and switches the labels to the disconnected look at once.
        if( !AndroidPlugin.GameServices.isSignedIn())
        {
            AndroidPlugin.GameServices.signIn(); 
        }
        else
        {
            AndroidPlugin.GameServices.signOut();
            playGamesDisconnect();
        }
    }

    public void playGamesConnect()
    {
        // Logs a tracking event, then sets both label sets to the connected look. The button reads
        // "Disconnect" and the feature labels turn black.
        PluginScript.Instance.track( "playgamesconnect");
        labelConnectGooglePlus.text = "Disconnect";
        labelAchievements.color = Color.black;
        labelLeaderboards.color = Color.black;
        labelQuest.color = Color.black;
        labelGift.color = Color.black;
        gpgsButton.isConnected();

        labelConnectGooglePlusArcade.text = "Disconnect";
        labelAchievementsArcade.color = Color.black;
        labelLeaderboardsArcade.color = Color.black;
        labelQuestArcade.color = Color.black;
        labelGiftArcade.color = Color.black;
        gpgsButtonArcade.isConnected();
    }

    public void playGamesDisconnect()
    {
        // Logs a tracking event, then sets both label sets to the disconnected look.
        PluginScript.Instance.track( "disconnect");
        playGameDisconnectNoTrack();
    }

    /// <summary>
    /// Untracked version of the disconnect look. Feature labels turn gray, the button reads
    /// "Connect", and MenuHome.CurrentQuest is cleared.
    /// </summary>
    public void playGameDisconnectNoTrack()
    {
        labelConnectGooglePlus.text = "Connect";
        labelAchievements.color = Color.gray;
        labelLeaderboards.color = Color.gray;
        labelQuest.color = Color.gray;
        labelGift.color = Color.gray;
        MenuHome.CurrentQuest = null;
        gpgsButton.isDisconnected();

        labelConnectGooglePlusArcade.text = "Connect";
        labelAchievementsArcade.color = Color.gray;
        labelLeaderboardsArcade.color = Color.gray;
        labelQuestArcade.color = Color.gray;
        labelGiftArcade.color = Color.gray;
        gpgsButtonArcade.isDisconnected();
    }

    public void showLeaderboards()
    {
        AndroidPlugin.GameServices.Leaderboards.showAll();
    }

    public void showAchievements()
    {
        AndroidPlugin.GameServices.Achievements.show();
    }

    public void showQuests()
    {
        // Opens the quest list with every quest selected.
        AndroidPlugin.GameServices.Quests.show( AndroidPlugin.GameServices.Quests.Select.SELECT_ALL_QUESTS);
    }

    public void sendGift()
    {
        // Rate-limited by ManagerVars. When allowed, it opens the gift-send dialog with the
        // "money" metadata as bytes, an amount of 10 and the gift texture as PNG. Otherwise it
        // shows a popup and logs a wait event.
        if( ManagerVars.Instance.isPossibleToSendGift())
        {
            PluginScript.Instance.track( "gpgs/gift/send");
            string metadata = "money";
            byte[] metadataBytes = ManagerVars.StrToByteArray( metadata);
            byte[] itemData = ManagerVars.Instance.textureGift.EncodeToPNG();

            AndroidPlugin.GameServices.Requests.showSend( AndroidPlugin.GameServices.Requests.Type.GIFT, metadataBytes, 10, itemData, "Hey ! Here are 10 coins for you, enjoy !");
        }
        else
        {
            FishScroll.Popup( "You can only send a gift once every hour !");
            PluginScript.Instance.track( "gpgs/gift/wait");
        }
    }

    /*
     * UnityAds
     */

    public void showSecondChance()
    {
        // Offers a continue through a rewarded video, logging ManagerGame's retry count. The panel
        // toggles the pause the same way showGameOver does, so the game stays frozen until a
        // choice is made.
        PluginScript.Instance.track( "unityads/showcontinuescreen/" + ManagerGame.Instance.unityAdsRetrys);
        panelPause.transform.localPosition = new Vector3( HIDE, 0);
        panelGoodJob.transform.localPosition = new Vector3( HIDE, 0);
        panelGameOver.transform.localPosition = new Vector3( HIDE, 0);
        panelFailChallenge.transform.localPosition = new Vector3( HIDE, 0);
        panelSecondChance.transform.localPosition = new Vector3( 0, 600, -4);
        if( !ManagerGame.Instance.pause)
        {
            ManagerGame.Instance.pause = true;
            ManagerCamera.Instance.stopShake();
            Time.timeScale = 0;
            disableLabels();
        }
        else
        {
            enableLabels();
            ManagerGame.Instance.pause = false;
        }
    }

    public void onClickBtnAdsYes()
    {
        // Plays a rewarded video from "rewardedVideoZone". Its outcome arrives later in
        // UnityAdsResult, and the game stays paused in the meantime.
        PluginScript.Instance.track( "unityads/clickyesvideo/" + ManagerGame.Instance.unityAdsRetrys);
        UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
        options.resultCallback = UnityAdsResult;
        UnityEngine.Advertisements.Advertisement.Show( "rewardedVideoZone", options);
    }

    public void onClickBtnAdsNo()
    {
        // Declining goes straight to the same ending that a skipped or failed video leads to.
        PluginScript.Instance.track( "unityads/clicknovideo/" + ManagerGame.Instance.unityAdsRetrys);
        UnityAdsGameOver();
    }

    /// <summary>
    /// Only a finished video grants the continue through onContinueAds. Skipped and failed videos
    /// both end the run through UnityAdsGameOver, each with its own tracking event.
    /// </summary>
    private void UnityAdsResult( UnityEngine.Advertisements.ShowResult result)
    {
        switch( result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
            PluginScript.Instance.track( "unityads/videofinished/" + ManagerGame.Instance.unityAdsRetrys);
            ManagerGame.Instance.onContinueAds();
            break;

            case UnityEngine.Advertisements.ShowResult.Skipped:
            PluginScript.Instance.track( "unityads/videoskipped/" + ManagerGame.Instance.unityAdsRetrys);
            UnityAdsGameOver();
            break;

            case UnityEngine.Advertisements.ShowResult.Failed:
            PluginScript.Instance.track( "unityads/videofailed/" + ManagerGame.Instance.unityAdsRetrys);
            UnityAdsGameOver();
            break;
        }
    }

    /// <summary>
    /// Shows the final panel after a declined or unfinished video: the game-over panel in arcade
    /// mode and the fail panel otherwise. Neither branch changes pause, Time.timeScale or the HUD
    /// labels, so the state left by showSecondChance stays in place.
    /// </summary>
    private void UnityAdsGameOver()
    {
        if( ManagerGame.Instance.isArcade)
        {
            if( !ManagerVars.Instance.isKillPub())
            {
                PluginScript.Instance.showPub( 1);
            }

            panelGameOver.transform.FindChild( "Lbl_Score").GetComponent<UILabel>().text = "" + ManagerGame.Instance.var_score;

            string text = "";
            if( ManagerShop.Instance.getAvailableItems() > 0)
            {
                btnShopArcade.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().enabled = true;
                btnShopArcade.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().text = "" + ManagerShop.Instance.getAvailableItems();
                btnShopArcade.transform.FindChild( "SpriteAvailable").GetComponent<UISprite>().enabled = true;
            }
            else
            {
                btnShopArcade.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().enabled = false;
                btnShopArcade.transform.FindChild( "SpriteAvailable").GetComponent<UISprite>().enabled = false;
            }
            // Here a new best is stored before the text is built. The text then shows "newbest",
            // and only the other branch reads best_score_arcade.
            if( ManagerGame.Instance.var_score > ManagerVars.Instance.best_score_arcade)
            {
                ManagerVars.Instance.setBestScoreArcade( ManagerGame.Instance.var_score);
                text = TextManager.GetText( "newbest");
                panelGameOver.transform.FindChild( "BtnShare").gameObject.SetActiveRecursively( true);
                btnShopArcade.SetActiveRecursively( false);
            }
            else
            {
                text = TextManager.GetText( "bestscore") + " : " + ManagerVars.Instance.best_score_arcade;
                panelGameOver.transform.FindChild( "BtnShare").gameObject.SetActiveRecursively( false);
                btnShopArcade.SetActiveRecursively( true);
            }

            if( ManagerVars.Instance.isIDTGV)
            {
                panelGameOver.transform.FindChild( "BtnShare").gameObject.SetActiveRecursively( false);
                btnShopArcade.SetActiveRecursively( true);
            }

            panelGameOver.transform.FindChild( "Lbl_BestScore").GetComponent<UILabel>().text = text;
            panelPause.transform.localPosition = new Vector3( HIDE, 0);
            panelGoodJob.transform.localPosition = new Vector3( HIDE, 0);
            panelGameOver.transform.localPosition = new Vector3( 0, 600, -4);
            panelFailChallenge.transform.localPosition = new Vector3( HIDE, 0);
            panelSecondChance.transform.localPosition = new Vector3( HIDE, 0);
        }
        else
        {
            // The challenge branch repeats showFailChallenge's save, ad and panel steps without
            // its pause toggle or cloud save.
            ManagerGame.Instance.save();
            PluginScript.Instance.movePub( AdPos.CENTER);
            if( !ManagerVars.Instance.isKillPub())
            {
                PluginScript.Instance.showPub( 1);
            }
            panelPause.transform.localPosition = new Vector3( HIDE, 0);
            panelGoodJob.transform.localPosition = new Vector3( HIDE, 0);
            panelGameOver.transform.localPosition = new Vector3( HIDE, 0);
            panelFailChallenge.transform.localPosition = new Vector3( 0, 600, -4);
            panelSecondChance.transform.localPosition = new Vector3( HIDE, 0);
            if( ManagerShop.Instance.getAvailableItems() > 0)
            {
                btnShopChallenge.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().enabled = true;
                btnShopChallenge.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().text = "" + ManagerShop.Instance.getAvailableItems();
                btnShopChallenge.transform.FindChild( "SpriteAvailable").GetComponent<UISprite>().enabled = true;
            }
            else
            {
                btnShopChallenge.transform.FindChild( "LabelAvailable").GetComponent<UILabel>().enabled = false;
                btnShopChallenge.transform.FindChild( "SpriteAvailable").GetComponent<UISprite>().enabled = false;
            }
        }        
    }
}
