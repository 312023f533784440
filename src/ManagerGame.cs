/*
 * Runs one play session of a brick-breaking game as a per-scene singleton that holds lives, score,
 * ball count and the active bonus flags. Start reads mode and shop upgrades, fills object pools,
 * builds the level and calls resetGame, which clears the board and puts a fresh ball on the
 * paddle. lossLife either respawns a ball or ends the run through the second-chance, fail or
 * game-over screens. In arcade mode addLine pushes every brick down a row and spawns a new top
 * row, raising wall warnings and ending the game when bricks get too low. Each timed bonus cancels
 * its pending Invoke calls and then schedules a blink and a stop, so collecting it again restarts
 * its timer.
 */
using System.Collections.Generic;
using UnityEngine;
public class ManagerGame : MonoBehaviour
{
    /// <summary>
    /// item is the pickup prefab pooled by spawnerItems; extra is the ball prefab, which is
    /// instantiated rather than pooled on reset, on life loss and by extraBall.
    /// </summary>
    public GameObject item, extra;
    public Player player;
    public GameObject saver;
    public GameObject coin;
    public GameObject brick;
    public GameObject boom;
    public GameObject bullet;
    public Limit wallLeft;
    public Limit wallRight;
    /// <summary>
    /// Assigned in Awake, so Instance stays null until an Awake has run and then refers to the most
    /// recent instance.
    /// </summary>
    private static ManagerGame instance;
    public Material[] materials;

    public GameObject level;

    public int tick;
    public int var_life;
    public int var_score;
    /// <summary>
    /// Set back to 1 by resetGame, lossLife and onContinueAds, and raised by one for each ball
    /// extraBall creates.
    /// </summary>
    public int var_balls;
    public int var_bricks_destroyed;
    public bool pause;

    /// <summary>
    /// Copied from ManagerVars in Start; in arcade mode checkWin always returns false and addLine
    /// is the only mode-specific growth of the board.
    /// </summary>
    public bool isArcade;
    public UISprite limitArcade;

    /// <summary>
    /// Bonus and malus lengths in seconds, since they are passed to Invoke; initBonus fills them
    /// once in Start from base values plus shop upgrades.
    /// </summary>
    int DURATION_BONUS_GLUE;
    int DURATION_BONUS_SHOOT;
    int DURATION_BONUS_FIRE;
    int DURATION_BONUS_ENLARGE;
    int DURATION_MALUS_SMALL;
    /// <summary>
    /// A ball count used by extraBall, not a duration.
    /// </summary>
    int EXTRA_BALLS;
    int DURATION_MALUS_INVERSE;


    public bool isGlue;
    public bool isFire;

    public List<GameObject> activeItems;
    /// <summary>
    /// Set true by lossLife, resetGame and onContinueAds; stopInverse reads it to choose between
    /// player.removeInverse and player.stopInverse.
    /// </summary>
    public bool reset;


    /// <summary>
    /// Rows added by addLine since the last reset; it controls how full new rows are and how strong
    /// their bricks can be.
    /// </summary>
    private int level_arcade;
    public bool isPlaying;
    /// <summary>
    /// Only meaningful inside addLine, which sets it when a brick sits low and clears it once the
    /// warning has been decided.
    /// </summary>
    public bool stress;

    public static ManagerGame Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Sets the singleton and starting values in Awake so that other components can use Instance
    /// from their own Start; var_life is overwritten by resetGame during Start.
    /// </summary>
    void Awake()
    {
        instance = this;

        var_life = 3;
        var_balls = 1;
        isFire = false;
        activeItems = new List<GameObject>();
        pause = false;
        reset = false;
        isPlaying = true;
        // Only zeroed here, so the continue count survives resetGame and lasts for the life of the
        // scene.
        unityAdsRetrys=0;

    }

    /// <summary>
    /// Order matters: initBonus needs ManagerVars, and the pools must exist before resetGame, which
    /// returns items and coins to spawnerItems and spawnerCoins.
    /// </summary>
    void Start()
    {

        isArcade = ManagerVars.Instance.isArcade;
        limitArcade.enabled = isArcade;
        initBonus();

        spawnerCoins = new Spawner();
        spawnerCoins.preloadNumber = 5;
        spawnerCoins.obj = coin;
        spawnerCoins.initialize();


        spawnerBricks = new Spawner();
        // Fifty bricks are preloaded because addLine can take up to eight per new arcade row.
        spawnerBricks.preloadNumber = 50;
        spawnerBricks.obj = brick;
        spawnerBricks.initialize();


        spawnerBoom = new Spawner();
        spawnerBoom.preloadNumber = 5;
        spawnerBoom.obj = boom;
        spawnerBoom.initialize();


        spawnerBullets = new Spawner();
        spawnerBullets.preloadNumber = 30;
        spawnerBullets.obj = bullet;
        spawnerBullets.initialize();


        spawnerItems = new Spawner();
        spawnerItems.preloadNumber = 1;
        spawnerItems.obj = item;
        spawnerItems.initialize();


        // The level is built before resetGame, so its bricks are already under level when the
        // session starts.
        ManagerLevels.Instance.CreateLevel();
        resetGame();    



        level_arcade = 0;
        // The current track is stopped before the in-game music starts, so the two never overlap.
        ManagerSounds.Instance.stopMusic(0);
        tickBrickSound = 0;
		ManagerSounds.Instance.playMusic(SoundType.MusicIngame,1f);
    }



    /// <summary>
    /// Unity passes true when the app loses focus to the background; only a running game is paused,
    /// and the ad banner stays hidden when isKillPub is true.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && isPlaying)
        {
            ManagerUI.Instance.togglePause();

            ManagerGame.Instance.pause = true;
            ManagerUI.Instance.pauseFactor = 1;

            ManagerUI.Instance.slider.transform.localPosition = new Vector3(0, -340, -3);
            ManagerUI.Instance.pauseLoaded = false;

            PluginScript.Instance.changeDefaultPub(1);
            PluginScript.Instance.movePub(AdPos.TOP);
            if (!ManagerVars.Instance.isKillPub())
            {
                PluginScript.Instance.showPub(1);
            }
            // A time scale of zero freezes physics and scaled-time timers, including the
            // Invoke-scheduled bonus ends, until the pause is undone.
            Time.timeScale = 0;
            // Progress is saved to the cloud because the app may not come back from the
            // background.
            ManagerVars.Instance.saveGPGSCloud();
        }
    }

    /// <summary>
    /// Escape doubles as the Android back key; both checks below run on the same press, so the
    /// second one sees any state changed by the first togglePause.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ManagerUI.Instance.pauseLoaded && isPlaying)
            {
                ManagerUI.Instance.pauseLoaded = false;
                ManagerUI.Instance.togglePause();
            }
            else if (!ManagerGame.Instance.isPlaying)
            {
                ManagerVars.Instance.goShop = false;
                ManagerVars.Instance.goHome = true;
                Application.LoadLevel("SceneLoading");
            }

            // Pause is toggled only when the UI flag and the game flag agree.
            if (ManagerUI.Instance.isPaused && ManagerGame.Instance.pause)
            {
                ManagerUI.Instance.pauseLoaded = false;
                ManagerUI.Instance.togglePause();

            }
            else if (!ManagerUI.Instance.isPaused && !ManagerGame.Instance.pause)
            {

                ManagerUI.Instance.pauseLoaded = false;
                ManagerUI.Instance.togglePause();

            }
        }
    }
    /// <summary>
    /// Random.Range with integers excludes the upper bound, so roll is 0 to 19. Rolls 1 and 4 drop
    /// an item (10%), rolls 2 and 3 drop a coin (10%), and the other 80% drop nothing.
    /// </summary>
    public void tryBonus(Vector2 poz)
    {

        int roll = UnityEngine.Random.Range(0, 20);
        if (roll == 1 || roll == 4)
        {
            // When the item pool is empty, no item drops on this roll; the pool is rebuilt with a
            // single preloaded item for later rolls.
            if (spawnerItems.objects.Count > 0)
            {
                GameObject _item = spawnerItems.dequeue();
                _item.transform.position = new Vector3(poz.x, poz.y, 0.5f);
                _item.transform.rotation = Quaternion.identity;
                _item.GetComponent<Item>().reset();
                _item.SetActiveRecursively(true);
                // Dropped items are tracked so lossLife can hide them; nothing in this file
                // removes them from the list.
                activeItems.Add(_item);
            }
            else
            {
                spawnerItems = new Spawner();
                spawnerItems.preloadNumber = 1;
                spawnerItems.obj = item;
                spawnerItems.initialize();
            }

        }
        else if (roll == 2 || roll == 3)
        {

            // Unlike items, the coin pool is dequeued without checking its count.
            GameObject coin = spawnerCoins.dequeue();
            coin.SetActiveRecursively(true);
            coin.transform.position = new Vector3(poz.x, poz.y, 0.5f);

            coin.transform.rotation = Quaternion.identity;

        }

    }
    public void addScore(int _score)
    {
        var_score += _score;
        ManagerUI.Instance.setScore(var_score);
    }

    /// <summary>
    /// Ends the arcade danger state once no active brick sits below local y 4, the same threshold
    /// addLine uses to start it. Walls and the arcade limit stop blinking and the music fades back
    /// to the in-game track.
    /// </summary>
    public void checkStress()
    {
        bool ok = false;


        foreach (Transform child in level.transform)
        {
            if (child.gameObject.active)
            {
                Vector3 poz = child.transform.localPosition;
                if (poz.y < 4)
                {
                    ok = true;
                }
            }
        }
        if (!ok && wallLeft.blinking)
        {
            wallLeft.stopBlink();
            wallRight.stopBlink();
            limitArcade.GetComponent<Limit>().stopBlink();

            ManagerSounds.Instance.playFade2Music(SoundType.MusicIngame, 1f);
        }

    }

    /// <summary>
    /// Challenge mode only. The level is won when no active brick has life 0 or above and is not
    /// immortal, so immortal bricks and bricks with negative life never block a win. For example,
    /// one immortal brick plus one brick with life -1 gives true.
    /// </summary>
    public bool checkWin()
    {
        if (isArcade) return false;

        bool ok = true;
        foreach (Transform child in level.transform)
        {
            if (child.gameObject.active && child.GetComponent<Brick>().life >= 0 && !child.GetComponent<Brick>().immortal)
            {
                ok = false;
            }

        }
        return ok;
    }

    /// <summary>
    /// Applies the same test as checkWin without the arcade guard, so it also answers in arcade
    /// mode.
    /// </summary>
    public bool checkEmpty()
    {
        bool ok = true;
        foreach (Transform child in level.transform)
        {
            if (child.gameObject.active && child.GetComponent<Brick>().life >= 0 && !child.GetComponent<Brick>().immortal)
            {
                ok = false;
            }

        }
        return ok;

    }

    /// <summary>
    /// Arcade only. Each call raises level_arcade, moves every child of level down by HEIGHT,
    /// checks for game over and for danger, then fills a new top row.
    /// </summary>
    public void addLine()
    {

        if (!ManagerGame.Instance.isArcade)
        {
            return;
        }

        level_arcade++;
        foreach (Transform child in level.transform)
        {
            // Every child moves, active or not, so pooled inactive bricks parented here also
            // shift.
            child.gameObject.transform.Translate(Vector3.down * HEIGHT);

            if (child.gameObject.active)
            {
                Vector3 poz = child.transform.localPosition;
                if (poz.y < 2)
                {

                    // gameOver sets isPlaying false, so when several bricks cross y 2 in one call
                    // only the first ends the game; continue skips the danger check for that
                    // brick.
                    if (isPlaying)
                        gameOver();


                    continue;
                }
            }
            if (child.gameObject.active)
            {
                Vector3 poz = child.transform.localPosition;

                if (poz.y < 4)
                {
                    stress = true;
                }
            }
        }
        // Blinking and the alert music start only once, when the walls are not already blinking.
        if (stress && !wallLeft.blinking)
        {
            wallLeft.blink();
            wallRight.blink();
            limitArcade.GetComponent<Limit>().blink();

            ManagerSounds.Instance.playFade2Music(SoundType.MusicAlert, 1f);
        }

        stress = false;
        // Slots 1 to 8 give x = LEFT + i * WIDTH, from -11.7 + 2.6 = -9.1 up to -11.7 + 20.8 =
        // 9.1, at height TOP.
        for (int i = 1; i < 9; i++)
        {
            // A slot stays empty when the roll is 0, which has chance 1 in (level_arcade / 8 + 2).
            // Rows 1 to 7 leave half the slots empty, rows 8 to 15 one in three, and rows fill up
            // as play goes on.
            if (UnityEngine.Random.Range(0, level_arcade / 8 + 2) == 0) continue;


            Vector3 point = new Vector3(LEFT + i * WIDTH, TOP, 0);
            GameObject _brick = spawnerBricks.dequeue();
            _brick.transform.position = point;
            _brick.transform.rotation = Quaternion.identity;
            Brick brickScript = _brick.GetComponent<Brick>();
            _brick.GetComponent<Collider>().isTrigger = true;
            // range is 1 + level_arcade / 8 capped at 4, and life is drawn from 0 to range - 1.
            // Row 1 always gives life 0, and from row 24 life spans 0 to 3, so materials needs at
            // least four entries.
            int range = 1 + level_arcade / 8 < 4 ? 1 + level_arcade / 8 : 4;
            brickScript.life = UnityEngine.Random.Range(0, range);
            brickScript.y++;
            _brick.GetComponent<Renderer>().material = materials[brickScript.life];
            // Parenting under level puts the brick into the scans of addLine, checkWin,
            // checkStress and renforce.
            _brick.transform.parent = level.transform;
            // The final trigger state follows isFire, so bricks born during a fire bonus match the
            // existing ones.
            if (isFire)
            {
                _brick.GetComponent<Collider>().isTrigger = true;
            }
            else
            {
                _brick.GetComponent<Collider>().isTrigger = false;
            }
            _brick.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Spends one life: it shakes the camera, optionally vibrates, clears temporary effects
    /// (inverse, fire, items, burning bricks and shooting) and recentres the paddle. At zero lives
    /// the run ends; otherwise a new ball is attached to the paddle.
    /// </summary>
    public void lossLife()
    {
        tick = 0;



        ManagerCamera.Instance.Shake();
        if (ManagerVars.Instance.vibrationEnabled)
        Handheld.Vibrate();


        var_life--;
        ManagerUI.Instance.removeLife();



        player.removeInverse();
        if (isFire)
        {
            ManagerSkybox.Instance.stopFire();
            isFire = false;
        }


        player.transform.position = new Vector3(0, PLAYER_Y, 0);




        // reset is set before any pending stopInverse can run, so that call takes the
        // removeInverse branch.
        reset = true;
        // Items are only hidden here; they stay in activeItems and are not returned to the pool.
        for (int i = 0; i < activeItems.Count; i++)
        {
            activeItems[i].SetActiveRecursively(false);
        }
        GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
        foreach (GameObject cube in cubes)
        {
            Brick brick = cube.GetComponent<Brick>();
            brick.stopFire();
        }



        player.stopShoot();
        // Only exactly zero ends the run.
        if (var_life == 0)
        {

            ManagerSounds.Instance.playSound(SoundType.SoundGameOver);

            isPlaying = false;


            // Arcade ends through gameOver so the score is submitted. Challenge mode offers a
            // second chance while an ad is ready and fewer than 5 continues have been used, and
            // otherwise shows the fail screen.
            if (isArcade)
            {
                gameOver();
            }
            else
            {
                player.stopFlames();
                PluginScript.Instance.submitAchievement(7, 100);
                if (PluginScript.Instance.isUnityAdsReady() && unityAdsRetrys < 5)
                {
                    ManagerUI.Instance.showSecondChance();
                }
                else
                {
                    ManagerUI.Instance.showFailChallenge();
                }
            }


        }
        else
        {
            ManagerSounds.Instance.playSound(SoundType.SoundLoss);
            var_balls = 1;
            // BALL_Y is 0.5 above PLAYER_Y, and parenting to the paddle makes the new ball follow
            // it.
            Vector3 position = new Vector3(0, BALL_Y, -10);
            GameObject _extra = (GameObject)Instantiate(extra, position, Quaternion.identity);
            _extra.transform.parent = player.transform;
            _extra.SetActiveRecursively(true);

            player.resize();


            ManagerUI.Instance.removeAll();

        }
    }

    /// <summary>
    /// Adds coins to the stored total and replays the floating coin label. Switching the label off
    /// and on, then resetting and enabling its tweens, restarts the animation from the beginning.
    /// </summary>
    public void addCoin(int _coin)
    {
		ManagerShop.Instance.getAvailableItems();
        labelCoin.gameObject.SetActiveRecursively(false);
        labelCoin.gameObject.SetActiveRecursively(true);
        labelCoin.GetComponent<UILabel>().enabled = true;
        ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() + _coin);
        ManagerUI.Instance.setCoins(ManagerVars.Instance.getCoins());
        // World x is scaled to UI units by 175 / 9.2, so a paddle at x 9.2 puts the label at 175.
        // from.x and to.x are equal, so the label keeps its horizontal place.
        labelCoin.GetComponent<TweenPosition>().from.x = player.transform.position.x * 175 / 9.2f;
        labelCoin.GetComponent<TweenPosition>().to.x = player.transform.position.x * 175 / 9.2f;
        labelCoin.GetComponents<TweenAlpha>()[0].Reset();
        labelCoin.GetComponents<TweenAlpha>()[0].enabled = true;
        labelCoin.GetComponent<TweenPosition>().Reset();
        labelCoin.GetComponent<TweenPosition>().enabled = true;
        labelCoin.GetComponents<TweenAlpha>()[1].Reset();
        labelCoin.GetComponents<TweenAlpha>()[1].enabled = true;
    }
    /// <summary>
    /// Marks the level as cleared. Stars equal the remaining lives capped at 3, so 5 lives give 3
    /// stars and 2 lives give 2. Balls are destroyed, items and coins go back to their pools, and
    /// the paddle leaves.
    /// </summary>
    public void goodJob()
    {
        isPlaying = false;
        ManagerVars.Instance.setStars(ManagerVars.Instance.current_pack, ManagerVars.Instance.current_level, Instance.var_life <= 3 ? Instance.var_life : 3);

		ManagerVars.Instance.gpgs_incrementStars(var_life <= 3 ? Instance.var_life : 3);
		ManagerVars.Instance.gpgs_incrementLevels();

        GameObject[] _balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject ball in _balls)
            Destroy(ball);
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject item in items)
        {
            item.SetActiveRecursively(false);
            spawnerItems.enqueue(item);
        }
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        foreach (GameObject coin in coins)
        {
            coin.SetActiveRecursively(false);
            spawnerCoins.enqueue(coin);
        }
        player.leave();
        player.stopShoot();
		ManagerSounds.Instance.playSound(SoundType.SoundWin);

		ManagerVars.Instance.saveGPGSCloud();

    }

    /// <summary>
    /// Ends an arcade run by submitting var_score to board 0 and then offering a second chance
    /// under the same ad and retry limit as lossLife.
    /// </summary>
    public void gameOver()
    {
        player.stopFlames();
        isPlaying = false;
        ManagerSounds.Instance.playSound(SoundType.SoundLoss);
        PluginScript.Instance.submitScore(0,var_score);
        if (PluginScript.Instance.isUnityAdsReady() && unityAdsRetrys < 5)
        {
            ManagerUI.Instance.showSecondChance();
        }
        else
        {
            ManagerUI.Instance.showGameOver();
        }
		ManagerVars.Instance.saveGPGSCloud();
    }

    public void onClickBtnMenu()
    {
		ManagerSounds.Instance.playSound(SoundType.SoundClick);
        ManagerVars.Instance.goShop = false;
        ManagerVars.Instance.goHome = true;
        Application.LoadLevel("SceneLoading");
    }
    /// <summary>
    /// levelNext runs before going home, so the next launch starts at the following level.
    /// </summary>
    public void onClickBtnMenuGoodJob()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        ManagerVars.Instance.levelNext();
        ManagerVars.Instance.goShop = false;
        ManagerVars.Instance.goHome = true;
        Application.LoadLevel("SceneLoading");

    }
    /// <summary>
    /// Advances and, while current_pack is below PACKS_COUNT, rebuilds the board in the same scene;
    /// resetGame must run before CreateLevel. Past the last pack it returns home.
    /// </summary>
    public void onClickBtnNext()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        ManagerVars.Instance.levelNext();

        if (ManagerVars.Instance.current_pack < ManagerVars.Instance.PACKS_COUNT)
        {
            resetGame();
            ManagerUI.Instance.showGoodJob();
            ManagerLevels.Instance.CreateLevel();

        }
        else
        {
            ManagerVars.Instance.goShop = false;
            ManagerVars.Instance.goHome = true;
            Application.LoadLevel("SceneLoading");
        }

    }



    public void onClickBtnShop()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        ManagerVars.Instance.goShop = true;
        ManagerVars.Instance.goHome = false;
        Application.LoadLevel("SceneLoading");
    }

    /// <summary>
    /// Replays the current level. levelNext is followed by a decrement, and when that decrement
    /// reaches -1 the pack steps back and the level becomes 19, so level -1 of one pack becomes
    /// level 19 of the pack before it.
    /// </summary>
    public void onClickBtnReset()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        ManagerCamera.Instance.stopShake();
        PluginScript.Instance.hidePub();


        resetGame();
        ManagerVars.Instance.levelNext();
        ManagerVars.Instance.current_level--;
        if (ManagerVars.Instance.current_level < 0)
        {
            ManagerVars.Instance.current_pack--;
            ManagerVars.Instance.current_level = 19;
        }
        ManagerUI.Instance.showGoodJob();
        ManagerLevels.Instance.CreateLevel();


    }
    /// <summary>
    /// Restarts the challenge from the pause screen; togglePause is called between the reset and
    /// the rebuild.
    /// </summary>
    public void onClickBtnResetChallenge()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        resetGame();


        ManagerUI.Instance.togglePause();
        ManagerLevels.Instance.CreateLevel();


    }
    public void onClickBtnRetryArcade()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);

        ManagerUI.Instance.showGameOver();
        resetGame();
        ManagerLevels.Instance.CreateLevel();

    }

    /// <summary>
    /// Returns the session to a fresh start without rebuilding the level, which callers do after
    /// it. It destroys balls, pools items and coins, hides the saver, stops wall warnings, spawns a
    /// ball on the paddle and clears fire, lives, score and arcade rows. unityAdsRetrys is left as
    /// it is.
    /// </summary>
    public void resetGame()
    {
        if (isArcade)
        {
            PluginScript.Instance.track("play/arcade");
        }
        else
        {
            // A tracking path such as play/challenge/2/5 names the pack and then the level.
            PluginScript.Instance.track("play/challenge/"+ManagerVars.Instance.current_pack+"/"+ManagerVars.Instance.current_level);
        }


        stress = false;
        tick = 0;
        PluginScript.Instance.hidePub();


        var_bricks_destroyed = 0;
        GameObject[] _balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject ball in _balls)
            Destroy(ball);


        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject item in items)
        {
            item.SetActiveRecursively(false);
            spawnerItems.enqueue(item);
        }


        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        foreach (GameObject coin in coins)
        {
            coin.SetActiveRecursively(false);
            spawnerCoins.enqueue(coin);
        }


        if (saver != null)
        {
            saver.gameObject.SetActiveRecursively(false);
        }

        player.transform.position = new Vector3(0, PLAYER_Y, 0);

        if (wallLeft.blinking)
        {
            wallLeft.stopBlink();
            wallRight.stopBlink();
            limitArcade.GetComponent<Limit>().stopBlink();
            ManagerSounds.Instance.playFade2Music(SoundType.MusicIngame, 1f);
        }



        Vector3 posball = new Vector3(0.0f, BALL_Y, -10);
        GameObject _extra = (GameObject)Instantiate(extra, posball, Quaternion.identity);
        _extra.transform.position = posball;
        _extra.transform.rotation = Quaternion.identity;
        _extra.transform.parent = player.transform;
        _extra.GetComponent<Ball>().reset();
        _extra.gameObject.SetActiveRecursively(true);
        // stopFire also clears burning bricks and balls and removes the fire icon.
        ManagerGame.Instance.stopFire();

        // Shop lives add to the base of 3, so shop_life 2 starts the run with 5 lives.
        var_life = 3+ManagerVars.Instance.shop_life;
        ManagerUI.Instance.setCoins(ManagerVars.Instance.getCoins());
        ManagerUI.Instance.setLife(var_life);
        var_balls = 1;
        var_score = 0;
        ManagerUI.Instance.setLevel();
        ManagerUI.Instance.setScore(var_score);
        isFire = false;
        var_bricks_destroyed = 0;
        reset = true;
        level_arcade = 0;
        player.removeInverse();
        player.arrive();
        isPlaying = true;
        player.stopShoot();
    }

    /// <summary>
    /// Takes an explosion from its pool, places it, then plays its particles and resets its Boom
    /// component.
    /// </summary>
    public void playBoom(Vector3 v)
    {


        GameObject _boom = spawnerBoom.dequeue();
        _boom.transform.position = v;
        _boom.SetActiveRecursively(true);
        _boom.GetComponent<ParticleSystem>().Play();
        _boom.GetComponent<Boom>().reset();
    }
    public void playBullet(Vector3 v)
    {

        GameObject _bullet = spawnerBullets.dequeue();
        _bullet.transform.position = v;
        _bullet.SetActiveRecursively(true);
    }


    /// <summary>
    /// Bonus icons in ManagerItems.items are used by index: 1 fire, 2 enlarge, 3 small, 4 glue, 6
    /// inverse and 7 shoot.
    /// </summary>
    public void blinkStick()
    {

        StartCoroutine(ManagerUI.Instance.blink(ManagerItems.Instance.items[4]));
    }
    /// <summary>
    /// Ends glue: it removes the icon, releases every ball that has a Ball component and clears
    /// isGlue.
    /// </summary>
    public void stopStick()
    {
        ManagerUI.Instance.removeBonus(ManagerItems.Instance.items[4]);

        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject ballObject in balls)
        {
            Ball ball = ballObject.GetComponent<Ball>();
            if (ball != null)
            {
                ball.stopStick();
            }
        }
        isGlue = false;

    }

    /// <summary>
    /// Timer pattern shared by the other bonuses: blink at duration minus VAR_BLINK_TIME, stop at
    /// the full duration. With shop_shoot 3 the duration is 8 s, so a blink time of 2 gives a blink
    /// at 6 s and the stop at 8 s.
    /// </summary>
    public void startShoot()
    {
        player.gameObject.GetComponent<Player>().startShoot();
        CancelInvoke("blinkShoot");
        CancelInvoke("stopShoot");
        Invoke("blinkShoot", DURATION_BONUS_SHOOT - ManagerUI.Instance.VAR_BLINK_TIME);
        Invoke("stopShoot", DURATION_BONUS_SHOOT);
    }
    public void blinkShoot()
    {
        StartCoroutine(ManagerUI.Instance.blink(ManagerItems.Instance.items[7]));
    }
    public void stopShoot()
    {
        player.gameObject.GetComponent<Player>().stopShoot();
        ManagerUI.Instance.removeBonus(ManagerItems.Instance.items[7]);
    }


    /// <summary>
    /// Shows the saver and resets it; nothing in this file schedules an end for it.
    /// </summary>
    public void startSaver()
    {
        saver.gameObject.SetActiveRecursively(true);
        saver.GetComponentInChildren<Saver>().reset();
    }
    /// <summary>
    /// Clones EXTRA_BALLS balls at the position of whichever Ball-tagged object is found first, so
    /// at least one must exist. Each clone gets a sideways force of 500 to 999 and an upward force
    /// of 1500 minus that, so a side force of 600 gives 900 up.
    /// </summary>
    public void extraBall()
    {
        for (int i = 0; i < EXTRA_BALLS; i++)
        {
            var_balls++;
            GameObject firstBall = GameObject.FindGameObjectWithTag("Ball");

            GameObject ball2 = (GameObject)Instantiate(extra, firstBall.transform.localPosition, Quaternion.identity);
            ball2.transform.position = firstBall.transform.position;
            ball2.transform.position = new Vector3(firstBall.transform.position.x, firstBall.transform.position.y, -10);
            ball2.transform.rotation = Quaternion.identity;
            int sideForce = UnityEngine.Random.Range(500, 1000);
            // -Vector3.left is Vector3.right, so every clone is pushed to the right.
            ball2.GetComponent<Rigidbody>().AddRelativeForce(-Vector3.left * sideForce);
            ball2.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * (1500 - Mathf.Abs(sideForce)));
            ball2.GetComponent<Ball>().reset();
            // Clones are released from glue so they move off at once.
            ball2.GetComponent<Ball>().stopStick();
            ball2.SetActiveRecursively(true);
        }

    }
    /// <summary>
    /// Collecting enlarge again cancels the pending blink and resize, restarting the full duration.
    /// </summary>
    public void enlargePlayer()
    {
        player.enlarge();
        CancelInvoke("blinkEnlarge");
        CancelInvoke("resizePlayerFromBig");
        Invoke("blinkEnlarge", DURATION_BONUS_ENLARGE - ManagerUI.Instance.VAR_BLINK_TIME);
        Invoke("resizePlayerFromBig", DURATION_BONUS_ENLARGE);
    }

    public void blinkEnlarge()
    {

        StartCoroutine(ManagerUI.Instance.blink(ManagerItems.Instance.items[2]));
    }
    public void blinkSmall()
    {
        StartCoroutine(ManagerUI.Instance.blink(ManagerItems.Instance.items[3]));
    }

    /// <summary>
    /// Small and big have separate resize methods so each removes its own icon; both restore the
    /// paddle through player.resize.
    /// </summary>
    public void resizePlayerFromSmall()
    {
        player.resize();
        ManagerUI.Instance.removeBonus(ManagerItems.Instance.items[3]);
    }
    public void resizePlayerFromBig()
    {
        player.resize();
        ManagerUI.Instance.removeBonus(ManagerItems.Instance.items[2]);
    }
    /// <summary>
    /// The small malus lasts a fixed 7 s, with no shop upgrade.
    /// </summary>
    public void smallPlayer()
    {
        CancelInvoke("blinkSmall");
        CancelInvoke("resizePlayerFromSmall");
        Invoke("blinkSmall", DURATION_MALUS_SMALL - ManagerUI.Instance.VAR_BLINK_TIME);
        Invoke("resizePlayerFromSmall", DURATION_MALUS_SMALL);
        player.small();
    }

    /// <summary>
    /// Sets fire on the skybox, every Cube-tagged brick and every ball, then restarts the fire
    /// timer.
    /// </summary>
    public void fire()
    {
        ManagerSkybox.Instance.fire();
        isFire = true;
        GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
        foreach (GameObject cube in cubes)
        {
            Brick brick = cube.GetComponent<Brick>();
            brick.fire();
        }

        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject ballObject in balls)
        {
            Ball ball = ballObject.GetComponent<Ball>();
            if (ball != null)
            {
                ball.fire();
            }
        }

        CancelInvoke("blinkFire");
        CancelInvoke("stopFire");
        Invoke("blinkFire", DURATION_BONUS_FIRE - ManagerUI.Instance.VAR_BLINK_TIME);
        Invoke("stopFire", DURATION_BONUS_FIRE);
    }
    public void blinkFire()
    {
        StartCoroutine(ManagerUI.Instance.blink(ManagerItems.Instance.items[1]));
    }
    /// <summary>
    /// Also called by resetGame and onContinueAds whether or not fire is active; every Cube-tagged
    /// object must carry a Brick.
    /// </summary>
    public void stopFire()
    {
        ManagerSkybox.Instance.stopFire();
        isFire = false;
        GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
        foreach (GameObject cube in cubes)
        {
            Brick brick = cube.GetComponent<Brick>();
            brick.stopFire();
        }

        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject ballObject in balls)
        {
            Ball ball = ballObject.GetComponent<Ball>();
            if (ball != null)
            {
                ball.stopFire();
            }
        }
        ManagerUI.Instance.removeBonus(ManagerItems.Instance.items[1]);
    }


    /// <summary>
    /// Ball-tagged objects named Collider are skipped, and the rest must carry a Ball component;
    /// isGlue is set for other code to read.
    /// </summary>
    public void startStick()
    {
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject ballObject in balls)
        {
            if (!ballObject.gameObject.name.Equals("Collider"))
            {
                Ball ball = ballObject.GetComponent<Ball>();
                ball.startStick();
            }
        }

        isGlue = true;
        CancelInvoke("blinkStick");
        CancelInvoke("stopStick");
        Invoke("blinkStick", DURATION_BONUS_GLUE - ManagerUI.Instance.VAR_BLINK_TIME);
        Invoke("stopStick", DURATION_BONUS_GLUE);
    }


    /// <summary>
    /// The inverse malus lasts a fixed 5 s.
    /// </summary>
    public void startInverse()
    {
        CancelInvoke("blinkInverse");
        CancelInvoke("stopInverse");
        Invoke("blinkInverse", DURATION_MALUS_INVERSE - ManagerUI.Instance.VAR_BLINK_TIME);
        Invoke("stopInverse", DURATION_MALUS_INVERSE);
        player.inverse();
    }
    /// <summary>
    /// When reset has been set since the malus began, removeInverse is used instead of stopInverse.
    /// </summary>
    public void stopInverse()
    {
        ManagerUI.Instance.removeBonus(ManagerItems.Instance.items[6]);
        if (!reset)
        {
            player.stopInverse();
        }
        else
        {
            player.removeInverse();
        }
    }

    public void blinkInverse()
    {
        StartCoroutine(ManagerUI.Instance.blink(ManagerItems.Instance.items[6]));
    }
    /// <summary>
    /// Each bonus lasts 5 s plus its shop level, so shop_glue 2 gives 7 s of glue, and multiball
    /// adds shop_multiball + 1 balls. The values are read once in Start, so shop changes apply from
    /// the next scene load.
    /// </summary>
    private void initBonus()
    {
        DURATION_BONUS_GLUE = 5+ManagerVars.Instance.shop_glue;
        DURATION_BONUS_SHOOT = 5+ManagerVars.Instance.shop_shoot;
        DURATION_BONUS_FIRE = 5+ManagerVars.Instance.shop_fire;
        DURATION_BONUS_ENLARGE = 5+ManagerVars.Instance.shop_enlarge;
        DURATION_MALUS_SMALL = 7;
        EXTRA_BALLS = ManagerVars.Instance.shop_multiball+1;
        DURATION_MALUS_INVERSE = 5;
    }
    /// <summary>
    /// Calls renforce on every child of level, active or not, so each child needs a Brick
    /// component.
    /// </summary>
    public void renforce()
    {

        foreach (Transform child in level.transform)
        {
            child.gameObject.GetComponent<Brick>().renforce();
        }

    }

    public void save()
    {
        ManagerVars.Instance.setScore(var_score);
    }
    public void onClickBtnShareArcade()
    {
        ManagerVars.Instance.shareScoreArcade(var_score);
    }


    private void saveGame()
    {
    }
    /// <summary>
    /// Counts continues taken in this scene; lossLife and gameOver offer a second chance only while
    /// it is below 5.
    /// </summary>
    public int unityAdsRetrys;
    /// <summary>
    /// Continues after an ad. Like resetGame it clears balls, items, coins, saver and fire and
    /// spawns a new ball, but it keeps the score, the bricks and the arcade rows, and gives one
    /// life.
    /// </summary>
    public void onContinueAds()
    {
        unityAdsRetrys++;
        ManagerUI.Instance.showSecondChance();
        PluginScript.Instance.hidePub();
        GameObject[] _balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject ball in _balls)
            Destroy(ball);


        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach (GameObject item in items)
        {
            item.SetActiveRecursively(false);
            spawnerItems.enqueue(item);
        }


        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        foreach (GameObject coin in coins)
        {
            coin.SetActiveRecursively(false);
            spawnerCoins.enqueue(coin);
        }


        if (saver != null)
        {
            saver.gameObject.SetActiveRecursively(false);
        }

        player.transform.position = new Vector3(0, PLAYER_Y, 0);


        Vector3 posball = new Vector3(0.0f, BALL_Y, -10);
        GameObject _extra = (GameObject)Instantiate(extra, posball, Quaternion.identity);
        _extra.transform.position = posball;
        _extra.transform.rotation = Quaternion.identity;
        _extra.transform.parent = player.transform;
        _extra.GetComponent<Ball>().reset();
        _extra.gameObject.SetActiveRecursively(true);
        ManagerGame.Instance.stopFire();

        var_life = 1;
        ManagerUI.Instance.setCoins(ManagerVars.Instance.getCoins());
        ManagerUI.Instance.setLife(var_life);
        var_balls = 1;
        ManagerUI.Instance.setLevel();
        isFire = false;
        reset = true;
        player.removeInverse();
        player.arrive();
        isPlaying = true;
        player.stopShoot();
    }

	public int tickBrickSound;
	public Spawner spawnerCoins,spawnerBricks,spawnerBoom,spawnerBullets,spawnerItems;
	public UILabel labelCoin;
	/// <summary>
	/// Arcade row grid: slot i sits at LEFT + i * WIDTH on height TOP, and each addLine moves rows
	/// down by HEIGHT.
	/// </summary>
	public float LEFT=-11.7f,TOP=2f,WIDTH=2.6f;
	public int HEIGHT=1;
	/// <summary>
	/// The ball starts 0.5 units above the paddle, and both are reset to these heights.
	/// </summary>
	public float PLAYER_Y=-15f,BALL_Y=-14.5f;
}
