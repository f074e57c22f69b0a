/*
 * Runs the central game state machine and the per-frame run logic. Setting State swaps the
 * per-frame update delegate, restores time scale, informs the map generator, and toggles GUI,
 * camera and music for Menu, Ingame, Pause and Results. In Menu and Ingame the player is pushed
 * along z by speed, and each newly reached row is handled once. In game, a wrong pattern ends the
 * run, while a match scores, steps the tiles and moves to the next difficulty after its row count.
 * ContinueFromLastStage restarts from the last checkpoint through a Menu-then-Ingame pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gamelogic : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and read by other components such as EnvBlock and FloatingCube.
	/// </summary>
	public static Gamelogic instance = null;

    [HideInInspector]
    public float distance;
    [HideInInspector]
    public int score;
    [HideInInspector]
    public int swapTo;
    [HideInInspector]
    public int currentDifficulty;
    [HideInInspector]
    public float difficultyRowNum;

    public MapGenerator mapGenerator;
    public BotController player;
    public RecordIndicator recordIndicator;
    /// <summary>
    /// Two markers are used in turn; the one that has fallen behind the camera is moved ahead.
    /// </summary>
    public Transform[] stageIndicator;
    public SpriteText[] stageIndicatorText;
    public GameObject[] gameOverTileIndicators;

    private float menuStartAnimTime;
    private float ingameTime;

    [HideInInspector]
    public float speed = 6.0f;
    /// <summary>
    /// Target speed taken from the current difficulty; in game, speed eases toward it.
    /// </summary>
    private float speedNeed = 6.0f;

    private float stageStartDistance;

    /// <summary>
    /// Chosen by the State setter and called by Update every frame, so State must be set first,
    /// which Start does.
    /// </summary>
    private UpdateMethodDelegate UpdateMethod;
    private eGamelogicState prevState;
    private eGamelogicState state;
    public eGamelogicState State
    {
        set
        {
            // prevState lets the Ingame case tell a fresh start from the menu apart from a resume
            // out of Pause.
            prevState = state;
            state = value;

            // Every state change first restores normal time, undoing the pause and tutorial
            // slow-downs; the Pause case then lowers it again.
            Time.timeScale = 1;
            mapGenerator.SetToState( state );

            switch ( value )
            {
                case eGamelogicState.Menu:
                    UpdateMethod = MenuUpdate;
                    CGame.menuLayer.ShowMainMenuGUI();
                    CGame.menuLayer.CloseHUD();
                    CGame.popupLayer.ClosePauseGUI();
                    CGame.popupLayer.CloseResultsGUI();
                    // During a continue the camera keeps its in-game pose.
                    if ( !continueParams.isEnabled )
                        Camera.main.GetComponent<CameraManager>().SetMenu();

                    distance = 0.0f;
                    difficultyRowNum = 0;
                    SetDifficulty( 0 );
                    player.transform.position = new Vector3( 0, 0, 0 );
                    player.SetDefaultOrder();
                    recordIndicator.Set( -100000 );
                    menuStartAnimTime = 1.78f;
                    player.PlayMenuStartAnim();
					
					// Parks the stage and game-over markers far back along z.
					gameOverTileIndicators[0].transform.position = 
						stageIndicator[0].position = new Vector3(0,0,-10000);
					gameOverTileIndicators[2].transform.position = 
						stageIndicator[1].position = gameOverTileIndicators[1].transform.position = new Vector3(0,0,-10000);

                    swapTo = 0;

                    if ( !continueParams.isEnabled )
                        SoundManager.instance.PlayMusic( true );
                    else
                        SoundManager.instance.FadeMusic( false );
                    break;

                case eGamelogicState.Ingame:
                    UpdateMethod = IngameUpdate;
                    CGame.menuLayer.CloseMainMenuGUI();
                    CGame.menuLayer.ShowHUD();
                    SoundManager.instance.ResumeMusic();

                    // Gameplay restart
                    if ( prevState == eGamelogicState.Menu )
                    {
                        // A fresh run restarts the camera blend and begins in the tutorial (-1)
                        // until it has been played, otherwise at stage 1.
                        if ( !continueParams.isEnabled )
                        {
                            Camera.main.GetComponent<CameraManager>().SetIngame();

                            if ( !User.IsTutorialPlayed )
                                SetDifficulty( -1 );
                            else
                                SetDifficulty( 1 );

                            // Copies difficultyRowNum as SetDifficulty just set it: 0 for stage 1,
                            // or the tutorial's starting offset.
                            score = (int)difficultyRowNum;
                            menuStartAnimTime = 0;
                            ingameTime = 0;
                        }
                        else
                        {
                            // Restores the checkpoint score and difficulty, then clears the flag
                            // so later restarts are fresh.
                            score = continueParams.score;
                            SetDifficulty( continueParams.difficulty );
                            continueParams.isEnabled = false;
                            CGame.menuLayer.hud.StartCoroutine( CGame.menuLayer.hud.AnimateBlackness() );
                            difficultyRowNum = 0;
                            menuStartAnimTime = 0;
                        }

                    }

                    break;

                case eGamelogicState.Pause:
                    UpdateMethod = PauseUpdate;
                    CGame.menuLayer.HideHUD();
                    CGame.popupLayer.ShowPauseGUI();
                    SoundManager.instance.PauseMusic();

                    // Slows the game almost to a stop, and the music pitch follows the time scale.
                    Time.timeScale = 0.001f;
                    SoundManager.instance.SetMusicPitchByTimescale();

                    break;

                case eGamelogicState.Results:
                    UpdateMethod = ResultsUpdate;
                    SoundManager.instance.FadeMusic( true );

                    CGame.menuLayer.CloseHUD();
                    CGame.popupLayer.ClosePauseGUI();

                    // Tutorial runs never update the best score.
                    if ( score > User.Best && currentDifficulty != -1 )
                        User.Best = score;

                    Results results = new Results();
                    // The score can be below zero from the tutorial offset, so it is reported as
                    // at least 0.
                    results.Score = Mathf.Max( score, 0 );
                    results.Best = User.Best;
                    results.Stage = currentDifficulty;

                    StartCoroutine( CGame.popupLayer.ShowResultsGUI( results ) );
                    break;
            }

        }
        get { return state; }
    }

    /// <summary>
    /// Checkpoint data stored at each difficulty advance; isEnabled marks a continue in progress.
    /// </summary>
    public class ContinueFromLastStageProperties
    {
        public bool isEnabled;
        public int difficulty;
        public int score;
    }

    private ContinueFromLastStageProperties continueParams = new ContinueFromLastStageProperties();

    private static bool isQualityChecked;

    void Awake()
    {
        instance = this;
    }

    private float lastJumpDistance;
    void Start()
    {
        // Entering Menu here also assigns the first UpdateMethod before any Update call.
        State = eGamelogicState.Menu;

        PluginManager.social.OnLoggedIn += ( adapter ) =>
        {
            // Tracks the social login event only the first time, remembered through the LoggedIn
            // pref.
            if ( PlayerPrefs.GetInt( "LoggedIn", 0 ) == 0 )
            {
                PlayerPrefs.SetInt( "LoggedIn", 1 );
                PluginManager.analytics.TrackEvent( eEvent.login_social );
            }
        };
    }

    void Update()
    {
        UpdateMethod();
    }

    void OnApplicationPause( bool pause )
    {
        // Unity calls this on both pause and resume, and the flag is ignored, so either event
        // pauses a running game.
        if ( State == eGamelogicState.Ingame )
            State = eGamelogicState.Pause;
    }

    /// <summary>
    /// The next coloured row the tutorial hint points at, or null when no hint is pending.
    /// </summary>
    Row tutorialRow;

    bool isSwiping;
    Vector3 swipeStartPos;

    // Gamelogic methods
    private void MenuUpdate()
    {
        // For 1.78 s after entering Menu the start animation plays and the player does not move.
        menuStartAnimTime -= Time.deltaTime;
        if ( menuStartAnimTime > 0 ) return;

        if ( CGame.menuLayer.mainMenuGUI != null )
            CGame.menuLayer.mainMenuGUI.ShowPlayButton( true );

        // The menu plays a demo run at the target speed, jumping once per row and stepping tiles
        // with no pattern check.
        speed = speedNeed;
        distance += speed * Time.deltaTime;
        player.transform.position = new Vector3( 0, 0, distance );

        Row row = mapGenerator.GetRowAtDistance( distance );
        // isChecked makes each row be handled once, since distance stays inside a row for several
        // frames.
        if ( row != null && !row.isChecked )
        {
            row.isChecked = true;
            // Tile step check logic
            for ( int i = 0; i < row.tiles.Length; i++ )
            {
                row.tiles[i].OnStep();
            }
            player.Jump( speed ); 
        }
    }

    private void IngameUpdate()
    {        
        ingameTime += Time.deltaTime;

        // Swipe-swap logic
        if ( Input.GetMouseButtonDown( 0 ) )
        {
            swipeStartPos = Input.mousePosition;
            isSwiping = true;
        }

        if ( Input.GetMouseButton( 0 ) && isSwiping )
        {
            // A horizontal drag of more than 50 pixels counts as one swipe; its direction comes
            // from which half of the screen the pointer is on, not from the drag direction.
            if ( Mathf.Abs( swipeStartPos.x - Input.mousePosition.x ) > 50 )
            {
                isSwiping = false;

                if ( Input.mousePosition.x < Screen.width * 0.5f )
                    swapTo = -1;
                else
                    swapTo = 1;
            }
        }

        // Building speed
        if ( ingameTime < 3 ) swapTo = 0;
        // Any swipe in the first 3 s is discarded just above. Speed closes 30% of its gap to
        // speedNeed per second, and the BPM tracks one beat per row: 60 * speed / ROW_LENGTH.
        if ( Mathf.Abs( speed - speedNeed ) > 0.01f )
        {
            speed += ( speedNeed - speed ) * Time.deltaTime * 0.3f;
            SoundManager.instance.SetMusicBPM( 60.0f / ( MapGenerator.ROW_LENGTH / speed ) );
        }

        distance += speed * Time.deltaTime;

        player.transform.position = new Vector3( 0, 0, distance );

        // Distance left before the next row's jump; swaps are attempted only while more than a
        // quarter row remains.
        float lastJumpDelta = MapGenerator.ROW_LENGTH - ( distance - lastJumpDistance );
        if ( lastJumpDelta > MapGenerator.ROW_LENGTH * 0.25f )
        {
            // A pending swap has a 1 in 100 chance per frame of being reported to analytics.
            if ( swapTo != 0 && 2 == Random.Range( 0, 100 ) )
            {
                PluginManager.analytics.TrackEvent(
                    eEvent.bot_swapped_randomly,
                    new Dictionary<string, string>() { { "type", "swipe" } }
                );
            }

            bool status = true;
            if ( swapTo == 1 )
                status = player.SwapRight( speed, lastJumpDelta );
            else if ( swapTo == -1 )
                status = player.SwapLeft( speed, lastJumpDelta );

            if ( swapTo != 0 )
            {
                // A failed swap keeps swapTo, so it is tried again next frame, while the tutorial
                // hint below is cleared on any attempt.
                if ( status ) swapTo = 0;

                // If we are on tutorial, hide the tutorial hint and restore normal speed.
                if ( currentDifficulty == -1 )
                {
                    CGame.menuLayer.hud.HideTutorial();
                    Time.timeScale = 1;
                    SoundManager.instance.SetMusicPitchByTimescale();
                    tutorialRow = null;
                }
            }
        }

        // Row check logic
        Row row = mapGenerator.GetRowAtDistance( distance );
        if ( row != null && !row.isChecked )
        {
            // In the tutorial, an all-empty row makes the next coloured row the hint target.
            if ( currentDifficulty == -1 )
                if ( ( row.tiles[0].type == eTileType.none ) && ( row.tiles[1].type == eTileType.none ) && ( row.tiles[2].type == eTileType.none ) && tutorialRow == null )
                    tutorialRow = mapGenerator.GetColoredRowDataAfterDistance( distance );

            if ( tutorialRow != null )
                if ( tutorialRow.distance - row.distance < 4 * MapGenerator.ROW_LENGTH )
                {
                    // With g = rows between the target and this row, timeScale = clamp01(1 - 1/(g
                    // - 1)). For example, g = 3 gives 0.5, while g = 2 gives 0, and g = 1 divides
                    // by zero to negative infinity, which also clamps to 0.
                    Time.timeScale = Mathf.Clamp01( 1.0f - 1.0f / ( ( tutorialRow.distance - row.distance - MapGenerator.ROW_LENGTH ) / MapGenerator.ROW_LENGTH ) );
                    SoundManager.instance.SetMusicPitchByTimescale();

                    // A left-tile mismatch shows hint 1. A right-tile mismatch shows hint 2;
                    // otherwise, the middle tile shows 1 when it matches bot 0 and 2 when it does
                    // not, which follows any earlier call.
                    if ( tutorialRow.tiles[0].type != eTileType.none && tutorialRow.tiles[0].type != player.GetBotType( 0 ) )
                        CGame.menuLayer.hud.ShowTutorial( 1 );

                    if ( tutorialRow.tiles[2].type != eTileType.none && tutorialRow.tiles[2].type != player.GetBotType( 2 ) )
                        CGame.menuLayer.hud.ShowTutorial( 2 );
                    else
                    {
                        if ( tutorialRow.tiles[1].type == player.GetBotType( 0 ) )
                            CGame.menuLayer.hud.ShowTutorial( 1 );
                        else
                            CGame.menuLayer.hud.ShowTutorial( 2 );
                    }
                }
            row.isChecked = true;

            player.Jump( speed );
            player.SetBeat( row, 0.25f );

            // Marks the jump point used by the swap window above.
            lastJumpDistance = distance;

            // Wrong color at one or more tiles
            if ( !player.IsMatchPattern( row ) )
            {
                SoundManager.instance.Play( SoundManager.eSoundClip.Game_WrongTiles, 1, true );

                player.PlayDieAnimation( row );
                // Switching to Results here installs ResultsUpdate from the next frame on.
                State = eGamelogicState.Results;
            }
            // No wrong tiles
            else
            {
                // Play highscore sound
                if ( currentDifficulty != -1 )
                {
                    if ( score == 0 && User.Best > 0 ) // If this is first row
                        recordIndicator.Set( User.Best );

                    score++;
                    if ( score == User.Best + 1 && User.Best > 0 ) // If player reach highscore during gameplay                        
                    {
                        SoundManager.instance.Play( SoundManager.eSoundClip.Game_Highscore, 1, true );
                        recordIndicator.ShowFX();
                    }
                }

                if ( CGame.menuLayer != null && CGame.menuLayer.hud != null )
                    CGame.menuLayer.hud.SetScore( score );

                // Trigger step events on tiles, and count bot tiles
                int botTileCount = 0;
                for ( int i = 0; i < row.tiles.Length; i++ )
                {
                    if ( row.tiles[i].OnStep() )
                        botTileCount++;
                }

                if ( botTileCount > 0 )
                    SoundManager.instance.Play( SoundManager.eSoundClip.Game_CorrectTiles_1 );

                // Go to next difficulty
                difficultyRowNum++;
                // Advances only while this is not the last difficulty; the tutorial goes straight
                // to 1 and is marked played. Each advance stores a checkpoint for
                // ContinueFromLastStage.
                if ( currentDifficulty < mapGenerator.difficulties.Count - 1 )
                    if ( difficultyRowNum == mapGenerator.GetDifficulty( currentDifficulty ).length )
                    {
                        // Tutorial check if it first time
                        if ( currentDifficulty == -1 )
                        {
                            User.IsTutorialPlayed = true;
                            SetDifficulty( 1 );
                        }
                        else
                            SetDifficulty( currentDifficulty + 1 );

                        SoundManager.instance.Play( SoundManager.eSoundClip.Game_CheckPoint, 1, true );
                        continueParams.difficulty = currentDifficulty;
                        continueParams.score = score;
                    }
            }
        }
    }

    private void PauseUpdate()
    {
    }

    private void ResultsUpdate()
    {
    }

    private delegate void UpdateMethodDelegate();

    public void ContinueFromLastStage()
    {
        // The flag is set before entering Menu, so the Menu case keeps the camera and fades the
        // music. The map is then regenerated and the game goes straight to Ingame, whose continue
        // branch restores score and difficulty and clears the flag.
        continueParams.isEnabled = true;
        State = eGamelogicState.Menu;
        mapGenerator.Generate( 20 );

        // Picks marker 0 if it is more than 10 units behind the camera, otherwise marker 1.
        int id = ( stageIndicator[0].position.z < Camera.main.transform.position.z - 10 ) ? 0 : 1;

        stageIndicator[id].position = new Vector3( 0, 0, distance + 10 );
        stageIndicatorText[id].Text = continueParams.difficulty + "";

        State = eGamelogicState.Ingame;
    }

    private void SetDifficulty( int diff )
    {
        // stage_reached is tracked once per difficulty, remembered through a stage_<n> pref.
        if ( PlayerPrefs.GetInt( "stage_" + diff.ToString(), 0 ) == 0 )
        {
            PlayerPrefs.SetInt( "stage_" + diff.ToString(), 1 );
            PluginManager.analytics.TrackEvent(
                eEvent.stage_reached,
                new Dictionary<string, string>() { { "stage", diff.ToString() }, { "playcount", User.PlayCount.ToString() } }
             );
        }
        currentDifficulty = diff;
        if ( currentDifficulty == -1 )
        {
            // The tutorial counts up from minus GetRowCountFront(distance), so it ends after that
            // many rows plus its own length.
            difficultyRowNum = -mapGenerator.GetRowCountFront( distance );
        }
        else
        {
            difficultyRowNum = 0;
        }
        if ( CGame.menuLayer.hud != null )
        {
            CGame.menuLayer.hud.HideTutorial();
            // The pause button is shown only from stage 1 on.
            CGame.menuLayer.hud.ShowPause( currentDifficulty > 0 );
        }

        Time.timeScale = 1;
        SoundManager.instance.SetMusicPitchByTimescale();
        tutorialRow = null;

        if ( CGame.menuLayer != null && CGame.menuLayer.hud != null && currentDifficulty > 0 )
            CGame.menuLayer.hud.SetStage( currentDifficulty );

        // Only difficulty 0, used in the menu, sets the BPM at once; in game, IngameUpdate eases
        // speed and BPM toward speedNeed.
        speedNeed = mapGenerator.GetDifficulty( currentDifficulty ).speed;
        if ( currentDifficulty == 0 )
            SoundManager.instance.SetMusicBPM( 60.0f / ( MapGenerator.ROW_LENGTH / speedNeed ) );

        int id = ( stageIndicator[0].position.z < Camera.main.transform.position.z - 10 ) ? 0 : 1;

        // Places the marker where this difficulty ends; for example, difficultyRowNum 0 and length
        // 10 put it 10 rows ahead.
        stageIndicator[id].position = new Vector3( 0, 0, distance - ( difficultyRowNum ) * MapGenerator.ROW_LENGTH + mapGenerator.GetDifficulty( currentDifficulty ).length * MapGenerator.ROW_LENGTH );
        // The tutorial is labelled 1, and stage n is labelled n + 1.
        stageIndicatorText[id].Text = currentDifficulty == -1 ? "1" : currentDifficulty + 1 + "";
    }
}
