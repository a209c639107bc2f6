/*
 * Keeps a single persistent object that runs ads, saved progress, music, scene changes and a
 * two-player real-time session over Google Play Games. Start prepares the packet buffers and the
 * banner, and it starts a Sending loop that runs every 0.1 s. OnSceneLoaded rebinds objects for
 * each scene, and Update polls rewards, connection loss and music. In a Game_level scene the host
 * sends type-1 snapshots holding its hero and every tagged zombie and item, while the guest sends
 * type-3 packets with only its hero. OnRealTimeMessageReceived decodes each packet by its first
 * byte and matches local objects by IDScr.ID. Update refreshes FindedZombies and FindedItems every
 * frame, and both the sender and the receiver read those arrays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EazyTools.SoundManager;
using System;
using TMPro;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class GeneralScr : MonoBehaviour, RealTimeMultiplayerListener {

	/// <summary>
	/// Decides the role during play: the host sends full snapshots through SendMess and the guest
	/// sends only its hero through SendMessFromClient. In quick games OnRoomConnected sets it.
	/// </summary>
	public bool isServer;
   public bool isMultiplayer;
   public bool isChooseMultiplayer;
   public GameObject WindowObj;
   public GameObject HeroObj;
   /// <summary>
   /// Positions go on the wire as offsets from this point, packed into ushorts. SetCenterPosition
   /// subtracts it and GetCenterPosition adds it back, so both devices must hold the same value.
   /// </summary>
   public Vector2 CenterXY;
   public Vector2 Hero1XY;
	/// <summary>
	/// Update refreshes this every frame in Game_level. SendMess serializes it, and the snapshot
	/// receiver matches incoming IDs against it.
	/// </summary>
	public Transform[] FindedZombies;
	public GameObject[] FindedItems;
   public GameObject[] ZombiesB;
   public float MapYMin = -350f;
   public float MapYMax = -100f;

   const string UUID = "0acc9c7c-48e1-41d2-acaa-610d1a7b085e";
   /// <summary>
   /// The 2048-byte buffer carries the per-tick snapshots and hero packets. The 64-byte buffer
   /// carries the short type-6 scene-change packets.
   /// </summary>
   private BluetoothWritePackage WritePackage, WriteMiniPackage;
   private BluetoothReadPackage ReadPackage, ReadMiniPackage;
   /// <summary>
   /// A counter handed out by GetID. OnSceneLoaded resets it to 0 for every Game_level load, so the
   /// first ID in a match is 1.
   /// </summary>
   public ushort ID;
   public GameObject HeroB;
	/// <summary>
	/// OnSceneLoaded zeroes both purchase arrays at the start of every Game_level load.
	/// </summary>
	public int[] BuyArray = new int[20];
	public int[] BuyArray2 = new int[20];
	/// <summary>
	/// Loaded from PlayerPrefs in Start. Entry 11 equal to 1 starts a match with 75 money, and
	/// entry 10 equal to 1 adds CurrentWave to the gem reward after a disconnect.
	/// </summary>
	public int[] SpellsArray = new int[20];
	/// <summary>
	/// An entry of 1 unlocks the level at that index. Level 0 is always playable, as the PlayBt
	/// check in Update shows.
	/// </summary>
	public int[] LevelsArray = new int[10];

	public float Money;
	public Sprite[] WeaponsSprites;
	public AudioClip[] Sounds;
	public bool isSound = true;
	/// <summary>
	/// Set only in the instance that finds itself alone when Awake runs.
	/// </summary>
	bool first;

   public GameObject[] ParticlesObj;

   public GameObject PauseObj;
   /// <summary>
   /// In Game_level, Update recomputes this every frame from whether the pause window exists. The
   /// disconnect handling then forces it true.
   /// </summary>
   public bool isPaused = false;

   public int SpellIndex;
   /// <summary>
   /// The gem count, saved under the key "Almazes" every time it changes.
   /// </summary>
   public int Almazes;

   public string lang_os = "en";
   public IniParser2 language;
   GameManagerScr _GameManagerScr;
   public GameObject Particle;

   public GameObject RateUsObj;
   /// <summary>
   /// Counts launches so the rate window appears on exactly one of them (see Start).
   /// </summary>
   public int CountRuns;

   	public GameObject DisconnectWindowObj;
	public GameObject LoaderObj;
	public GameObject ErrorConnectionObj;
	public GameObject PlayerLeftObj;

	/// <summary>
	/// Set by GoogleRandomConnect and cleared by the invite paths. OnRoomConnected elects the host
	/// by hash only when it is true.
	/// </summary>
	bool isQuick;

	private string RewardVideoId = "YOUR_REWARDED_AD_UNIT_ID";
    AdRequest request;

	GameObject RewardAdBt;

	/// <summary>
	/// Indexes the level list and LevelsArray. SendGameLevelToClient sends it plus one as the level
	/// byte.
	/// </summary>
	public int LevelIndex;

	AdmobMediator _AdmobMediator;
	private BannerView bannerView;

	GameObject PlayBt;
	/// <summary>
	/// Update sets it true every frame and a received snapshot clears it, so at most one type-1
	/// snapshot is applied per frame. Any further snapshots in that frame are skipped.
	/// </summary>
	bool isSnapshotAllowed;
	ZombieScr FindedZombies_ZombieScr;
	GameObject _LoaderObj;
	string mess = string.Empty;
	ZombieBScr _Zombie_ZombieBScr;
	GameObject Trup;

   void Awake () {
      DontDestroyOnLoad (this);
		// An instance keeps first only when FindObjectsOfType finds exactly one copy. Any later
		// copy sees two or more and destroys its own GameObject, so one instance survives across
		// scene loads.
		if(FindObjectsOfType (GetType ()).Length == 1) {
			first = true;
		} 
		if(!first) {
			Destroy (gameObject);
		}
   }

   void Start () {

		_AdmobMediator = GetComponent<AdmobMediator>();

      Application.targetFrameRate = 60;
		// Play Games is activated everywhere except the Windows player. Update and FullDisconnect
		// guard their Play Games calls with the same platform test.
		if (Application.platform != RuntimePlatform.WindowsPlayer) {
	        PlayGamesPlatform.Activate();
		}

        // The banner is loaded and hidden at once. OnSceneLoaded shows it only on menu scenes, and
        // the InvokeRepeating below reloads it every 20 s.
        this.bannerView = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Top);
        this.request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
		bannerView.Hide();

      // Init runs with the expected sizes before each read, so code that indexes SpellsArray[10],
      // SpellsArray[11] and LevelsArray[LevelIndex] relies on 20 and 10 entries.
      UniScrs.PlayerPrefsIntArrayInit("SpellsArray", 20);
      SpellsArray = UniScrs.PlayerPrefsIntArrayGet("SpellsArray");

      UniScrs.PlayerPrefsIntArrayInit("LevelsArray", 10);
      LevelsArray = UniScrs.PlayerPrefsIntArrayGet("LevelsArray");

        // Every language code other than "ru" falls back to "en", including the "Error" that
        // GetLanguage returns when its call fails. The Windows player is then forced to "ru".
        lang_os = GetLanguage();
		if(lang_os == "ru") {
			lang_os = "ru";
		}
		else {
			lang_os = "en";
		}

   	if(Application.platform == RuntimePlatform.WindowsPlayer ) {
			lang_os = "ru";
		}

		// Holds the strings looked up by lang_os and a key, such as "val50" and "val51" in
		// OnSceneLoaded.
		language = new IniParser2("lang");

   Almazes = PlayerPrefs.GetInt("Almazes", 0);

      // This object persists across scenes, so the handler stays subscribed for the life of the
      // app and runs on every scene load.
      SceneManager.sceneLoaded += OnSceneLoaded;
      // Runs Sending at once and then every 0.1 s, which is about ten packets a second while a
      // match is connected.
      InvokeRepeating("Sending", 0f, 0.1f);
      WritePackage = new BluetoothWritePackage(2048);
      ReadPackage = new BluetoothReadPackage();
      WriteMiniPackage = new BluetoothWritePackage(64);
      ReadMiniPackage = new BluetoothReadPackage();

      // A first launch reads the default 1 and saves 2, the second launch reads 2 and saves 3, and
      // the third reads 3, shows the window and saves 4. The window therefore appears once.
      CountRuns = PlayerPrefs.GetInt("CountRuns", 1);
      if(CountRuns == 3) {
         RateUsObj.SetActive(true);
      }
      CountRuns += 1;
      PlayerPrefs.SetInt("CountRuns", CountRuns);


    InvokeRepeating("LoadBanner", 20f, 20f);
   }


    public void LoadBanner() {
     bannerView.LoadAd(request);
    }


   void ReloadRewardVideoAd() {
   }
   public void WatchVideoAd() {
 		ShowRewardedAd();
   }

   /// <summary>
   /// Shows the rewarded ad only when the mediator reports one is loaded; otherwise the call does
   /// nothing. Update grants the reward later.
   /// </summary>
   public void ShowRewardedAd() {

		if (_AdmobMediator.isLoaded())
		{
			_AdmobMediator.ShowAd();
		}
   }

   void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
      // The banner is hidden on every load, and only Multipl_level, Levels_level and Hero_level
      // show it again below.
      bannerView.Hide();
      // Contains matches both Game_level and Game_level2. The per-match state is reset here: IDs,
      // money, purchases and pause.
      if(scene.name.Contains("Game_level")) {
         ID = 0;
         Money = 0;
         if(SpellsArray[11] == 1)
            Money = 75;
         // This cached reference is what type-5 packets write into, so it must be refreshed on
         // each match load.
         _GameManagerScr = GameObject.Find("GameManager").GetComponent<GameManagerScr>();
         HeroObj = GameObject.Find("Hero1Obj");
         for(int i = 0; i < BuyArray.Length; i++) {
            BuyArray[i] = 0;
            BuyArray2[i] = 0;
         }
         isPaused = false;
      }
      if(scene.name == "Multipl_level") { bannerView.Show(); }
      if(scene.name == "Levels_level") { 
		 bannerView.Show(); 
		RewardAdBt = GameObject.Find("VideoAdsBt");
		if(_AdmobMediator.isLoaded()) {
			RewardAdBt.SetActive(true);
		}
		else {
			RewardAdBt.SetActive(false);
		}
		// In multiplayer only the host keeps PlayBt. The guest's button is hidden, and the guest
		// waits for a type-6 packet to change scene.
		if(isMultiplayer) {
			GameObject.Find("LevelsTx").GetComponent<TextMeshProUGUI>().text = language.GetSetting(lang_os, "val51");
			PlayBt = GameObject.Find("PlayBt");
			if(!isServer) {
				PlayBt.SetActive(false);
			}
		}
		else {
			GameObject.Find("LevelsTx").GetComponent<TextMeshProUGUI>().text = language.GetSetting(lang_os, "val50");
		}
	  }
      if(scene.name == "Hero_level") { bannerView.Show();}
   }

   void Update() {
		// The reward button is polled every frame because the ad can finish loading while the
		// scene is open.
		if(SceneManager.GetActiveScene().name == "Levels_level") {
		if(_AdmobMediator.isLoaded()) {
			RewardAdBt.SetActive(true);
		}
		else {
			RewardAdBt.SetActive(false);
		}

		// Each frame the mediator reports a reward, 5 gems are added and saved, a particle appears
		// at the gem icon, and the sound plays 0.2 s later through PlaySound_18.
		if(_AdmobMediator.isRewarded()) {
			Almazes += 5;
			PlayerPrefs.SetInt("Almazes", Almazes);
			PlayerPrefs.Save();
			GameObject _ParticleOneUp = Instantiate(Particle, GameObject.Find("AlmazImg").transform.position, new Quaternion());
			_ParticleOneUp.transform.SetParent(GameObject.Find("Canvas").transform);
			Invoke("PlaySound_18", 0.2f);
		}
		}
	

      // These arrays are rescanned every frame, because SendMess serializes them and the snapshot
      // receiver compares against them.
      if(SceneManager.GetActiveScene().name.Contains("Game_level")) {
			FindedZombies = UniScrs.FindTransformsWithTag("Zombies");
			FindedItems = GameObject.FindGameObjectsWithTag("Items");

		// The game counts as paused exactly while a WindowPauseObj(Clone) exists, such as the
		// window Pause creates.
		isPaused = GameObject.Find("WindowPauseObj(Clone)") != null ? true : false;

		// Detects a lost room during a multiplayer match. The check for an existing disconnect
		// window means the gems are granted only once per disconnect window.
		if(Application.platform != RuntimePlatform.WindowsPlayer && isMultiplayer && Social.localUser.authenticated &&
				!PlayGamesPlatform.Instance.RealTime.IsRoomConnected() &&
					GameObject.Find("WindowDisconnectObj(Clone)") == null && !isPaused) {

			GameManagerScr _GameManagerScr = GameObject.Find("GameManager").GetComponent<GameManagerScr>();

			GameObject _WindowDisconnectObj = UniScrs.CreateUIObject(DisconnectWindowObj, Vector3.zero, 0f, Vector3.zero);
			_WindowDisconnectObj.GetComponent<GetChilds>().Childs[0].GetComponent<CounterScr>().TargetNumber = _GameManagerScr.KilledZombies;

			// Gems are floor(KilledZombies / 30), plus CurrentWave when spell 10 is owned. For
			// example, 95 kills on wave 4 with the spell give 3 + 4 = 7.
			_GameManagerScr.AlmazesCollected = Mathf.Floor(_GameManagerScr.KilledZombies / 30);
			_WindowDisconnectObj.GetComponent<GetChilds>().Childs[1].GetComponent<CounterScr>().TargetNumber =
					_GameManagerScr.AlmazesCollected + (SpellsArray[10] == 1 ? _GameManagerScr.CurrentWave : 0);

			Almazes += (int)_GameManagerScr.AlmazesCollected + (SpellsArray[10] == 1 ? _GameManagerScr.CurrentWave : 0);

			if(SpellsArray[10] == 1) {
					_WindowDisconnectObj.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
					_WindowDisconnectObj.GetComponent<GetChilds>().Childs[2].GetComponent<TextMeshProUGUI>().text = "= "+_GameManagerScr.CurrentWave;
			}

			isPaused = true;

				   PlayerPrefs.SetInt("Almazes", Almazes);
		       PlayerPrefs.Save();
			}
      }

		// Reset every frame so the next incoming snapshot can be applied.
		isSnapshotAllowed = true;
		// On the level menu in multiplayer, the host's Play button works only while authenticated,
		// connected with at least one connected participant, and on an unlocked level or level 0.
		if(SceneManager.GetActiveScene().name == "Levels_level" && isMultiplayer) {

		if(PlayBt.activeSelf) {
			if(	Social.localUser.authenticated &&
				PlayGamesPlatform.Instance.RealTime.IsRoomConnected() &&
				PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants().Count > 0) {
					
					if(LevelsArray[LevelIndex] == 1 || LevelIndex == 0) {
						PlayBt.GetComponent<Button>().interactable = true;
					}
					else {
						PlayBt.GetComponent<Button>().interactable = false;
					}

					
				}
				else {
					PlayBt.GetComponent<Button>().interactable = false;
				}
		}

		// If the room is lost or fewer than two participants remain, the player-left window is
		// created, but only while no object tagged Loader exists.
		if(isMultiplayer && Social.localUser.authenticated) {
				if(!PlayGamesPlatform.Instance.RealTime.IsRoomConnected() || PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants().Count < 2 ) {

					if(UniScrs.CountObjectsWithTag("Loader") == 0) {
							UniScrs.CreateUIObject(PlayerLeftObj, Vector3.zero, 0f, Vector3.zero);
						}
				}
		}


		}

      // During a match track 0 plays once TimeToWave reaches 0, and track 1 plays otherwise. A
      // track restarts only if neither it nor tracks 26 or 27 is playing, so tracks 26 and 27 are
      // never cut off here.
      if(isSound) {
		  if(SceneManager.GetActiveScene().name.Contains("Game_level") && GameObject.Find("GameManager").GetComponent<GameManagerScr>().TimeToWave <= 0) {
			  if(!SoundManager.isMusicPlaying(Sounds[0]) && !SoundManager.isMusicPlaying(Sounds[26]) && !SoundManager.isMusicPlaying(Sounds[27])) {
				  SoundManager.StopAllMusic();
				  SoundManager.PlayMusic(Sounds[0], 1f, true, true);
			  }
		  }
		  else {
			  if(!SoundManager.isMusicPlaying(Sounds[1])  && !SoundManager.isMusicPlaying(Sounds[26]) && !SoundManager.isMusicPlaying(Sounds[27])) {
				  SoundManager.StopAllMusic();
				  SoundManager.PlayMusic(Sounds[1], 1f, true, true);

			  }
		  }
      }
      else {
		  // With sound off, all music is stopped on every frame.
		  SoundManager.StopAllMusic();
      }
   }

   /// <summary>
   /// Called every 0.1 s from Start. It sends only in a Game_level scene during multiplayer with a
   /// connected room: the host sends a full snapshot and the guest sends its hero.
   /// </summary>
   void Sending() {
		if(SceneManager.GetActiveScene().name.Contains("Game_level") && isMultiplayer) {

      if(isServer && PlayGamesPlatform.Instance.RealTime.IsRoomConnected()) {
         SendMess();
      }

      if(!isServer && PlayGamesPlatform.Instance.RealTime.IsRoomConnected()) {
         SendMessFromClient();
      }

		}
   }

   /// <summary>
   /// The guest packet is type byte 3, hero x and y as offsets from CenterXY, the weapon byte and a
   /// flag byte (bit 0 facing left, bit 1 shooting, bit 2 dead). HeroRecieved reads it in that
   /// order, and it is sent reliably.
   /// </summary>
   public void SendMessFromClient() {
            Hero1XY = new Vector2(HeroObj.transform.position.x, HeroObj.transform.position.y) - CenterXY;
			WritePackage.StartPackage();
            WritePackage.AddBytes((byte)3);
            WritePackage.AddBytes(UniScrs.UShortIncreaseConflict((ushort)Hero1XY.x, BluetoothWritePackage.EndByte));
            WritePackage.AddBytes(UniScrs.UShortIncreaseConflict((ushort)Hero1XY.y, BluetoothWritePackage.EndByte));
            WritePackage.AddBytes((byte)HeroObj.GetComponent<HeroScr>().Weapon);
            WritePackage.AddBytes(UniScrs.ConvertToByte(new System.Collections.BitArray( new bool[] {
               !HeroObj.GetComponent<HeroScr>().IsRight, // Направление персонажа
               HeroObj.GetComponent<HeroScr>().isShooting, // Стреляет или нет
					HeroObj.GetComponent<HeroScr>().isDie,
               false,
               false,
               false,
               false,
               false
            })));
            WritePackage.EndPackage();
            GoogleSendMess(WritePackage.Array, true);
   }


   /// <summary>
   /// The host packet is type byte 1 with the same hero header, then the zombie count and records,
   /// then the item count and records. It is sent unreliably because a fresh one follows every 0.1
   /// s.
   /// </summary>
   public void SendMess() {
            Hero1XY = new Vector2(HeroObj.transform.position.x, HeroObj.transform.position.y) - CenterXY;
			WritePackage.StartPackage();
            WritePackage.AddBytes((byte)1);
            WritePackage.AddBytes(UniScrs.UShortIncreaseConflict((ushort)Hero1XY.x, BluetoothWritePackage.EndByte));
            WritePackage.AddBytes(UniScrs.UShortIncreaseConflict((ushort)Hero1XY.y, BluetoothWritePackage.EndByte));
            WritePackage.AddBytes((byte)HeroObj.GetComponent<HeroScr>().Weapon);
            WritePackage.AddBytes(UniScrs.ConvertToByte(new System.Collections.BitArray( new bool[] {
               !HeroObj.GetComponent<HeroScr>().IsRight, // Направление персонажа
               HeroObj.GetComponent<HeroScr>().isShooting, // Стреляет или нет
					HeroObj.GetComponent<HeroScr>().isDie,
               false,
               false,
               false,
               false,
               false
            })));
			// Each zombie record is an ID, x, y, a flag byte and six single bytes. The receiver
			// reads the same order and uses flag bits 0 to 2 only.
			WritePackage.AddBytes((byte)FindedZombies.Length);
				for(int i = 0; i < FindedZombies.Length; i++) {
			FindedZombies_ZombieScr = FindedZombies[i].GetComponent<ZombieScr>();
               WritePackage.AddBytes(FindedZombies[i].GetComponent<IDScr>().ID); // ID
               WritePackage.AddBytes((ushort)SetCenterPosition(FindedZombies[i].position).x); //X
               WritePackage.AddBytes((ushort)SetCenterPosition(FindedZombies[i].position).y); //Y
               // The flags are: bit 0 flip, bit 1 attack animation playing, bit 2 isMig, bit 3
               // Attack2 playing, bit 4 Attack_Fat playing.
               WritePackage.AddBytes(UniScrs.ConvertToByte(new System.Collections.BitArray( new bool[] {  
                  UniScrs.GetAnimFlipX(FindedZombies[i].gameObject), // Направление зомби  
                  UniScrs.isAnimName(FindedZombies[i].gameObject, FindedZombies_ZombieScr.AttackAnim), //Он атакует
						FindedZombies_ZombieScr.isMig,
						UniScrs.isAnimName(FindedZombies[i].gameObject, "Attack2"),
						UniScrs.isAnimName(FindedZombies[i].gameObject, "Attack_Fat"),
                  false,
                  false,
                  false
               })));
               WritePackage.AddBytes((byte)FindedZombies_ZombieScr.Dmg);
               WritePackage.AddBytes((byte)FindedZombies_ZombieScr.DmgPower);
						WritePackage.AddBytes((byte)FindedZombies_ZombieScr.AttackDistance);
						WritePackage.AddBytes((byte)FindedZombies_ZombieScr.Cost);
						WritePackage.AddBytes(FindedZombies_ZombieScr.TypeZombie);
					WritePackage.AddBytes((byte)FindedZombies_ZombieScr.ScinIndex);
            }

				// Each item record is an ID, the type byte, x, y and an Hp byte, matching the
				// reader in the items section of OnRealTimeMessageReceived.
				WritePackage.AddBytes((byte)FindedItems.Length);
				for(int i = 0; i < FindedItems.Length; i++) {
					WritePackage.AddBytes(FindedItems[i].GetComponent<IDScr>().ID);
						WritePackage.AddBytes(FindedItems[i].GetComponent<ItemScr>().TypeItem);
						WritePackage.AddBytes(UniScrs.UShortIncreaseConflict((ushort)SetCenterPosition(FindedItems[i].transform.position).x, BluetoothWritePackage.EndByte)); //X
						WritePackage.AddBytes(UniScrs.UShortIncreaseConflict((ushort)SetCenterPosition(FindedItems[i].transform.position).y, BluetoothWritePackage.EndByte)); //Y
						WritePackage.AddBytes((byte)FindedItems[i].GetComponent<ItemScr>().Hp);
				}

					WritePackage.EndPackage();
				GoogleSendMess(WritePackage.Array, false);
   }

	/// <summary>
	/// Makes this device the host, shows the loader, signs in if needed, and then opens the
	/// invitation screen for exactly one opponent. This object receives the room callbacks, ending
	/// in OnRoomConnected.
	/// </summary>
	void GoogleCreateServer() {
		isQuick = false;

		isMultiplayer = true;
		isServer = true;
		_LoaderObj = UniScrs.CreateUIObject(LoaderObj, Vector3.zero, 0f, Vector3.zero);
		// On a failed sign-in the loader is removed and the connection error window is shown.
		// Loader child 3 is turned on only on the sign-in path.
		if(!Social.localUser.authenticated) {
				Social.localUser.Authenticate(success => {
				if (success) {
	        PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(1, 1, 0, this);
					_LoaderObj.transform.GetChild(3).gameObject.SetActive(true);
				}
				else {
					UniScrs.DestroyObjectWithTag("Loader");
					UniScrs.CreateUIObject(ErrorConnectionObj, Vector3.zero, 0f, Vector3.zero);
				}
			});
		} else {
			PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(1, 1, 0, this);
		}
	}

	/// <summary>
	/// Makes this device the guest and accepts an invitation from the inbox. Like the host path, it
	/// signs in first if needed, and child 5 of the loader marks this case.
	/// </summary>
	void GoogleClient() {
		isQuick = false;

		isMultiplayer = true;
		isServer = false;
		_LoaderObj = UniScrs.CreateUIObject(LoaderObj, Vector3.zero, 0f, Vector3.zero);
		if(!Social.localUser.authenticated) {
				Social.localUser.Authenticate(success => {
				if (success) {
	        PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
					_LoaderObj.transform.GetChild(5).gameObject.SetActive(true);
				}
				else {
					UniScrs.DestroyObjectWithTag("Loader");
					UniScrs.CreateUIObject(ErrorConnectionObj, Vector3.zero, 0f, Vector3.zero);
				}
			});
		} else {
			PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
		}
	}



	/// <summary>
	/// isServer is left unchanged here, because in a quick game OnRoomConnected decides the role
	/// once the room forms.
	/// </summary>
	void GoogleRandomConnect() {
		isMultiplayer = true;
		isQuick = true;

		_LoaderObj = UniScrs.CreateUIObject(LoaderObj, Vector3.zero, 0f, Vector3.zero);
		if(!Social.localUser.authenticated) {
				Social.localUser.Authenticate(success => {
				if (success) {
				    PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1,1,0, this);
					_LoaderObj.transform.GetChild(4).gameObject.SetActive(true);
				}
				else {
					UniScrs.DestroyObjectWithTag("Loader");
					UniScrs.CreateUIObject(ErrorConnectionObj, Vector3.zero, 0f, Vector3.zero);
				}
			});
		} else {
			PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1,1,0, this);
		}
	}

	/// <summary>
	/// The flag chooses reliable delivery, which is used for hero and scene-change packets, or
	/// unreliable delivery, which is used for snapshots.
	/// </summary>
	public void GoogleSendMess(byte[] mess, bool isSafeSending = true) {
         PlayGamesPlatform.Instance.RealTime.SendMessageToAll (isSafeSending, mess);
	}


	/// <summary>
	/// The lookup routes the call to the persistent instance on GeneralObj, whatever GeneralScr the
	/// caller holds, and the method is started by name through Invoke.
	/// </summary>
	public void RunGoogleCreate() {
		GameObject.Find("GeneralObj").GetComponent<GeneralScr>().Invoke("GoogleCreateServer", 0f);
	}

	public void RunGoogleConnect() {
		GameObject.Find("GeneralObj").GetComponent<GeneralScr>().Invoke("GoogleClient", 0f);
	}

	public void RunGoogleRandomConnect() {
		GameObject.Find("GeneralObj").GetComponent<GeneralScr>().Invoke("GoogleRandomConnect", 0f);
	}

	public void LeaveRoom() {
		if(PlayGamesPlatform.Instance.RealTime.IsRoomConnected()) {
			PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		}
	}


	/// <summary>
	/// Skipped on the Windows player, where Play Games was never activated. It clears the roles on
	/// the GeneralObj instance before leaving the room.
	/// </summary>
	public void FullDisconnect() {
		if(Application.platform != RuntimePlatform.WindowsPlayer) {
			GeneralScr _GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
			_GeneralScr.isServer = false;
			_GeneralScr.isMultiplayer = false;
			_GeneralScr.LeaveRoom();
		}
	}
	public void OnRoomSetupProgress(float percent) {
		LogText("\n Load room" + percent);
	}

	/// <summary>
	/// A quick game elects the host by comparing hash codes: the first participant whose hash
	/// differs from this device's hash decides. With self 50 and list [50, 80], 50 is skipped and
	/// 50 &lt; 80 makes this device the guest, while the device with 80 sees 80 &gt; 50 and becomes
	/// host. If every hash is equal, isServer is unchanged.
	/// </summary>
	public void OnRoomConnected(bool success) {
	   if (success) {
		if(isQuick) {
            var _self = PlayGamesPlatform.Instance.RealTime.GetSelf().GetHashCode();
            var all = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();

            for(int i = 0; i < all.Count; i++) {
               if(_self > all[i].GetHashCode()) {
                  isServer = true;
                  break;
               }
               else if(_self < all[i].GetHashCode()) {
                  isServer = false;
                  break;
               }
            }
         }
         LogText("\nRoom connected");
		 // Both devices go to the level menu. There only the host can press Play, and the guest
		 // follows through type-6 packets.
		 SceneManager.LoadScene("Levels_level");
	   } else {
         LogText("\nRoom fail connect");
			// A failed room setup removes the loader and shows the connection error window.
			UniScrs.DestroyObjectWithTag("Loader");
			UniScrs.CreateUIObject(ErrorConnectionObj, Vector3.zero, 0f, Vector3.zero);
	   }
	}

	/// <summary>
	/// LogText has an empty body, so these callbacks have no effect.
	/// </summary>
	public void OnLeftRoom() {
	 	LogText("\nOnLeftRoom");
	}

	public void OnParticipantLeft(Participant participant) {
	 	LogText("\nOnParticipantLeft");
	}
	public void OnPeersConnected(string[] participantIds) {
	 	LogText("\nOnPeersConnected");
	}

	/// <summary>
	/// Grants the end-of-game gems when a peer drops during play, by the same rule as in Update.
	/// As in Update, an existing "WindowDisconnectObj(Clone)" means the gems were already granted.
	/// </summary>
	public void OnPeersDisconnected(string[] participantIds) {

		// The match must be running and not paused, and no disconnect window may exist yet.
		if(SceneManager.GetActiveScene().name.Contains("Game_level") && !isPaused &&
				GameObject.Find("WindowDisconnectObj(Clone)") == null) {
			GameManagerScr _GameManagerScr = GameObject.Find("GameManager").GetComponent<GameManagerScr>();

			GameObject _WindowDisconnectObj = UniScrs.CreateUIObject(DisconnectWindowObj, Vector3.zero, 0f, Vector3.zero);
			_WindowDisconnectObj.GetComponent<GetChilds>().Childs[0].GetComponent<CounterScr>().TargetNumber = _GameManagerScr.KilledZombies;

			_GameManagerScr.AlmazesCollected = Mathf.Floor(_GameManagerScr.KilledZombies / 30);
			_WindowDisconnectObj.GetComponent<GetChilds>().Childs[1].GetComponent<CounterScr>().TargetNumber =
					_GameManagerScr.AlmazesCollected + (SpellsArray[10] == 1 ? _GameManagerScr.CurrentWave : 0);

			Almazes += (int)_GameManagerScr.AlmazesCollected + (SpellsArray[10] == 1 ? _GameManagerScr.CurrentWave : 0);

			if(SpellsArray[10] == 1) {
					_WindowDisconnectObj.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
					_WindowDisconnectObj.GetComponent<GetChilds>().Childs[2].GetComponent<TextMeshProUGUI>().text = "= "+_GameManagerScr.CurrentWave;
			}

			// Setting the flag here keeps a repeat peer-disconnect callback in the same frame from
			// granting gems again.
			isPaused = true;

				   PlayerPrefs.SetInt("Almazes", Almazes);
		       PlayerPrefs.Save();
		}
	 	LogText("\nOnPeersDisconnected");
	}


	public void LogText(string _text) {
	}

	/// <summary>
	/// Dispatches on the first byte: 1 is a host snapshot, 2 a bullet spawn, 3 a guest hero, 4 an
	/// item spawn, 5 wave state and 6 a scene change. Each branch reads its fields in the order its
	/// sender wrote them.
	/// </summary>
	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
	{
		ReadPackage.StartRead(data);
		byte _Package = ReadPackage.ReadByte();
      
      if(_Package == 1) { // 1 - Отображается одинаково на всех, но могут столкновения
         // A snapshot applies only in a match and only once per frame, because isSnapshotAllowed
         // is cleared here.
         if(SceneManager.GetActiveScene().name.Contains("Game_level") && isSnapshotAllowed) { isSnapshotAllowed = false;
            HeroRecieved();
            
            // Every field of a record is read before the branch on whether the zombie exists. This
            // keeps the read cursor aligned with the next record whichever branch runs.
            int _ZombiesLenght = ReadPackage.ReadByte();
            ushort[] _IndexZombies = new ushort[_ZombiesLenght];
            for(int i = 0; i < _ZombiesLenght; i++) {
               ushort _ID = ReadPackage.ReadUShort(); // ID
               ushort _x = ReadPackage.ReadUShort(); // X
               ushort _y = ReadPackage.ReadUShort(); // Y
               BitArray _ZombiesBitArray = new BitArray(new byte[]{ReadPackage.ReadByte()}); // BitArray
               float _Dmg = ReadPackage.ReadByte(); // Урон
               float _DmgPower = ReadPackage.ReadByte(); // Мощьность урона
					float _AttackDistance = ReadPackage.ReadByte(); // Дистанция атаки
					int _Cost = ReadPackage.ReadByte(); // Награда за убийство
					byte _TypeZombie = ReadPackage.ReadByte(); // Тип зомби
					byte _ScinIndex = ReadPackage.ReadByte(); // Скин зомби
               GameObject _GameObject = null;

               // Existing zombies are matched by ID wherever they stand in the list, and eased
               // toward the sent position through target, not teleported.
               _GameObject = GetObjectWithID(_ID, FindedZombies);
               if(_GameObject != null) {

						_Zombie_ZombieBScr = _GameObject.GetComponent<ZombieBScr>();

						_Zombie_ZombieBScr.target = GetCenterPosition(_x, _y); // Ровняем позицию
                  _Zombie_ZombieBScr.isFlipX = _ZombiesBitArray[0]; // Направление по X
                  // The attack animation and sound start only when the flag is set and the
                  // animation is not already playing, so a held attack does not restart every
                  // packet.
                  if(_ZombiesBitArray[1]&& !UniScrs.isAnimName(_GameObject, _Zombie_ZombieBScr.AttackAnim)) { // Проверяем атакует ли зомби
                     UniScrs.SetAnim(_GameObject, _Zombie_ZombieBScr.AttackAnim, false, 1f); //подключаем анимацию
							if(isSound) {
			               SoundManager.PlaySound(Sounds[24]);
							}
                  }
						_Zombie_ZombieBScr.SetMig(_ZombiesBitArray[2]);

                  _Zombie_ZombieBScr.Dmg = _Dmg; // Устанавливаем урон
                  _Zombie_ZombieBScr.DmgPower = _DmgPower; // Устанавливаем мощьность урона
						_Zombie_ZombieBScr.AttackDistance = _AttackDistance; // Устанавливаем дистанцию атаки
						_Zombie_ZombieBScr.Cost = _Cost; // Устанавливаем награду за убийство
						_Zombie_ZombieBScr.TypeZombie = _TypeZombie; // Устанавливаем тип зомби
                  _Zombie_ZombieBScr.ScinIndex = _ScinIndex; // Устанавливаем скин зомби
               }
               else {
                  // An unknown ID creates a zombie of the sent type at (-50000, -50000) with the
                  // sent position as its target. Types 1 to 5 use ZombiesB[0], [3], [5], [7] and
                  // [9], types 6 to 10 use [15], [17], [19], [21] and [23], and any other type
                  // uses [0]. Only types 1 and 6 apply the skin, and only when ScinIndex is within
                  // RandomScins.
                  switch(_TypeZombie) {
                     case 1:
                        _GameObject = UniScrs.CreateObject(ZombiesB[0], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;

                        if(InRange(_ScinIndex, _GameObject.GetComponent<ZombieBScr>().RandomScins))
                           UniScrs.SetSkin(_GameObject, _GameObject.GetComponent<ZombieBScr>().RandomScins[_ScinIndex]);
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     case 2:
                        _GameObject = UniScrs.CreateObject(ZombiesB[3], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     case 3:
                        _GameObject = UniScrs.CreateObject(ZombiesB[5], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     case 4:
                        _GameObject = UniScrs.CreateObject(ZombiesB[7], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     case 5:
                        _GameObject = UniScrs.CreateObject(ZombiesB[9], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     case 6:
                        _GameObject = UniScrs.CreateObject(ZombiesB[15], new Vector3(-50000, -50000), 0f, false);
                        if(InRange(_ScinIndex, _GameObject.GetComponent<ZombieBScr>().RandomScins))
                           UniScrs.SetSkin(_GameObject, _GameObject.GetComponent<ZombieBScr>().RandomScins[_ScinIndex]);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     case 7:
                        _GameObject = UniScrs.CreateObject(ZombiesB[17], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     case 8:
                        _GameObject = UniScrs.CreateObject(ZombiesB[19], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     case 9:
                        _GameObject = UniScrs.CreateObject(ZombiesB[21], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     case 10:
                        _GameObject = UniScrs.CreateObject(ZombiesB[23], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                     default:
                        _GameObject = UniScrs.CreateObject(ZombiesB[0], new Vector3(-50000, -50000), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        _GameObject.GetComponent<ZombieBScr>().target = GetCenterPosition(_x, _y);
                        break;
                  }
               }
               // Collects the IDs in this snapshot for the removal pass below.
               _IndexZombies[i] = _ID;
            }

            // Any local zombie whose ID is absent from the snapshot is destroyed. For example,
            // local IDs [4, 7, 9] against a snapshot of [4, 9, 12] destroy 7 and create 12.
            // Zombies created above are not in this frame's FindedZombies, so this pass never
            // removes them.
            bool ZombieCheck = false;
            for(int i = 0; i < FindedZombies.Length; i++) {
               ZombieCheck = false;
               for(int j = 0; j < _IndexZombies.Length; j++) {
                  if(_IndexZombies[j] == FindedZombies[i].GetComponent<IDScr>().ID) {
                     ZombieCheck = true;
                     break;
                  }
               }
               if(!ZombieCheck && FindedZombies[i] != null) {
                  FindedZombies[i].GetComponent<ZombieBScr>().Invoke("_Destroy", 0f);
               }
            }
			// Items ---------------------------------------------------------------------------------------

			int _ItemsLength = ReadPackage.ReadByte();
            ushort[] _Indexies = new ushort[_ItemsLength];
            for(int i = 0; i < _ItemsLength; i++) {
				ushort _ID = ReadPackage.ReadUShort(); // ID
               	byte _Type = ReadPackage.ReadByte(); // TypeItem
               	ushort _x = ReadPackage.ReadUShort(); // X
               	ushort _y = ReadPackage.ReadUShort(); // Y
						byte _Hp = ReadPackage.ReadByte(); // Hp

               GameObject _GameObject = null;
               if(CheckID(_ID, FindedItems)) {
                  _GameObject = GetObjectWithID(_ID, FindedItems);
                  _GameObject.transform.position = GetCenterPosition(_x, _y); // Ровняем позицию
							_GameObject.GetComponent<ItemScr>().Hp = _Hp;
               }
               else {
                  switch(_Type) {
                     case 1:
                        _GameObject = UniScrs.CreateObject(ZombiesB[11], GetCenterPosition(_x, _y), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        break;
                     case 2:
                        _GameObject = UniScrs.CreateObject(ZombiesB[12], GetCenterPosition(_x, _y), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        break;
                     case 3:
                        _GameObject = UniScrs.CreateObject(ZombiesB[13], GetCenterPosition(_x, _y), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        break;
                     case 4:
                        _GameObject = UniScrs.CreateObject(ZombiesB[14], GetCenterPosition(_x, _y), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        break;
                     case 5:
                        _GameObject = UniScrs.CreateObject(ZombiesB[25], GetCenterPosition(_x, _y), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        break;
				
                     default:
                        _GameObject = UniScrs.CreateObject(ZombiesB[11], GetCenterPosition(_x, _y), 0f, false);
                        _GameObject.GetComponent<IDScr>().ID = _ID;
                        break;
                  }
               }
               _Indexies[i] = _ID;
            }

            // Items missing from the snapshot are removed with Destroy, the same way as zombies.
            bool ItemsCheck = false;
            for(int i = 0; i < FindedItems.Length; i++) {
               ItemsCheck = false;
               for(int j = 0; j < _Indexies.Length; j++) {
                  if(_Indexies[j] == FindedItems[i].GetComponent<IDScr>().ID) {
                     ItemsCheck = true;
                     break;
                  }
               }
               if(!ItemsCheck) {
                  Destroy(FindedItems[i]);
               }
            }
         }
      }

      
      // The packet is the weapon byte and a shot angle. It is applied only when the partner hero
      // exists and IsWeaponIndex accepts the 1-based weapon, and every per-weapon array is indexed
      // by _Weapon - 1.
      if(_Package == 2) { // 2 - Отсылается сообщение на создание патрона 
         if(SceneManager.GetActiveScene().name.Contains("Game_level")) {
						int _Weapon =  ReadPackage.ReadByte();
						int _Shot = ReadPackage.ReadUShort();

						if(HeroB != null && IsWeaponIndex(_Weapon)) {
						if(_Weapon != 3) {
						// The bullet starts 55 units ahead of the partner on its facing side and
						// 67 units up, and it is rotated about Z by the received angle.
						GameObject _Bullet =  UniScrs.CreateObject(HeroObj.GetComponent<HeroScr>().Bullets[0], HeroB.transform.position+new Vector3(55*(HeroB.GetComponent<HeroBScr>().IsRight ? 1 : -1),67f), 0f, false); // Создаем патрон
								_Bullet.transform.localRotation = Quaternion.Euler(0,0,_Shot);
                        _Bullet.GetComponent<BulletScr>().Dmg = HeroObj.GetComponent<HeroScr>().WeaponsDmg[_Weapon - 1]; // Даем патрону урон
                        _Bullet.GetComponent<SpriteRenderer>().sprite = _Bullet.GetComponent<BulletScr>().BulletsSprites[_Weapon - 1];

						GameObject _Effect = UniScrs.CreateObject(HeroObj.GetComponent<HeroScr>().Effects[_Weapon - 1], HeroB.transform.position+new Vector3(HeroObj.GetComponent<HeroScr>().EffectDeltaX[_Weapon - 1] * ( HeroB.GetComponent<HeroBScr>().IsRight ? 1 : -1),HeroObj.GetComponent<HeroScr>().EffectDeltaY[_Weapon - 1]), 0f, !HeroB.GetComponent<HeroBScr>().IsRight);
						_Effect.transform.SetParent(HeroB.transform);
					}
					else {
						// Weapon 3 fires three bullets at 0, +10 and -10 degrees, mirrored by
						// facing. The received angle is read but not used for this spread.
						GameObject _Bullet1 =  UniScrs.CreateObject(HeroObj.GetComponent<HeroScr>().Bullets[0], HeroB.transform.position+new Vector3(55*(HeroB.GetComponent<HeroBScr>().IsRight ? 1 : -1),67f), 0f, false); // Создаем патрон
                        _Bullet1.GetComponent<BulletScr>().Dmg = HeroObj.GetComponent<HeroScr>().WeaponsDmg[_Weapon - 1]; // Даем патрону урон
                        _Bullet1.GetComponent<SpriteRenderer>().sprite = _Bullet1.GetComponent<BulletScr>().BulletsSprites[_Weapon - 1];
						_Bullet1.transform.localRotation = UniScrs.AngleFlipX(0f, !HeroB.GetComponent<HeroBScr>().IsRight);


						GameObject _Bullet =  UniScrs.CreateObject(HeroObj.GetComponent<HeroScr>().Bullets[0], HeroB.transform.position+new Vector3(55*(HeroB.GetComponent<HeroBScr>().IsRight ? 1 : -1),67f), 0f, false); // Создаем патрон
                        _Bullet.GetComponent<BulletScr>().Dmg = HeroObj.GetComponent<HeroScr>().WeaponsDmg[_Weapon - 1]; // Даем патрону урон
                        _Bullet.GetComponent<SpriteRenderer>().sprite = _Bullet.GetComponent<BulletScr>().BulletsSprites[_Weapon - 1];
						_Bullet.transform.localRotation = UniScrs.AngleFlipX(10f, !HeroB.GetComponent<HeroBScr>().IsRight);

						GameObject _Bullet2 =  UniScrs.CreateObject(HeroObj.GetComponent<HeroScr>().Bullets[0], HeroB.transform.position+new Vector3(55*(HeroB.GetComponent<HeroBScr>().IsRight ? 1 : -1),67f), 0f, false); // Создаем патрон
                        _Bullet2.GetComponent<BulletScr>().Dmg = HeroObj.GetComponent<HeroScr>().WeaponsDmg[_Weapon - 1]; // Даем патрону урон
                        _Bullet2.GetComponent<SpriteRenderer>().sprite = _Bullet2.GetComponent<BulletScr>().BulletsSprites[_Weapon - 1];
						_Bullet2.transform.localRotation = UniScrs.AngleFlipX(-10f, !HeroB.GetComponent<HeroBScr>().IsRight);

						GameObject _Effect = UniScrs.CreateObject(HeroObj.GetComponent<HeroScr>().Effects[_Weapon - 1], HeroB.transform.position+new Vector3(HeroObj.GetComponent<HeroScr>().EffectDeltaX[_Weapon - 1] * ( HeroB.GetComponent<HeroBScr>().IsRight ? 1 : -1),HeroObj.GetComponent<HeroScr>().EffectDeltaY[_Weapon - 1]), 0f, !HeroB.GetComponent<HeroBScr>().IsRight);
						_Effect.transform.SetParent(HeroB.transform);
					}
				}
         }
      }

      // The guest's hero packet updates the partner copy on the host through the same HeroRecieved
      // path that snapshots use.
      if(_Package == 3) { // 3 - Отображается одинаково на клиенте
		  if(SceneManager.GetActiveScene().name.Contains("Game_level")) {
            HeroRecieved();
         }
      }
      
      if(_Package == 4) { // 4 - Создается предмет
         if(SceneManager.GetActiveScene().name.Contains("Game_level")) {
				byte _TypeItem = ReadPackage.ReadByte();
				ushort _x = ReadPackage.ReadUShort();
				ushort _y = ReadPackage.ReadUShort();
				// An item type outside ItemsToCreate drops the packet before anything is created.
				if(!InRange(_TypeItem, HeroObj.GetComponent<HeroScr>().ItemsToCreate)) {
					return;
				}

				UniScrs.CreateObject(HeroObj.GetComponent<HeroScr>().ItemsToCreate[_TypeItem], GetCenterPosition(_x, _y), 0f, false);
				if(isSound) {
					SoundManager.PlaySound(Sounds[20]);					
				}

				// The spawn particle is offset by (-30, 50) from the item position.
				UniScrs.CreateObject(ParticlesObj[0], GetCenterPosition(_x, _y) + new Vector3(-30f, 50f), 0f, false);
			}
      }

		if(_Package == 5) {
				// TimeToWave   SumZombies   MaxSumZombies  CurrentWave     Winning
			if(SceneManager.GetActiveScene().name.Contains("Game_level")) {

				byte _TimeToWave = ReadPackage.ReadByte();
				byte _SumZombies = ReadPackage.ReadByte();
				byte _MaxSumZombies = ReadPackage.ReadByte();
				byte _CurrentWave = ReadPackage.ReadByte();
				ushort _KilledZombies =	ReadPackage.ReadUShort();
				byte _Winning = ReadPackage.ReadByte();
				// The byte-sized fields cap the copied values at 255, except KilledZombies, which
				// travels as a ushort.
				_GameManagerScr.TimeToWave = _TimeToWave;
				_GameManagerScr.SumZombies = _SumZombies;
				_GameManagerScr.MaxSumZombies = _MaxSumZombies;
				_GameManagerScr.CurrentWave = _CurrentWave;
				_GameManagerScr.KilledZombies = _KilledZombies;

				// The isWin check makes ClientWin run once even though later packets keep
				// repeating the win flag.
				if(_Winning == 1 && !_GameManagerScr.isWin) {
					_GameManagerScr.ClientWin();
				}

			}
		}

		// The scene changes whatever the current scene is: 0 loads the level menu, 1 loads
		// Game_level and 2 loads Game_level2, and other values are ignored. With
		// SendGameLevelToClient, a LevelIndex of 0 or 1 maps to those two levels.
		if(_Package == 6) {
				byte _Level = ReadPackage.ReadByte();
				switch(_Level) {
					case 0:
						SceneManager.LoadScene("Levels_level");
						break;
					case 1:
						SceneManager.LoadScene("Game_level");
						break;
					case 2:
						SceneManager.LoadScene("Game_level2");
						break;
				}
		}

	}

	/// <summary>
	/// Reads 6 bytes from the current packet: x, y, the weapon and the flag byte. It is shared by
	/// type-1 and type-3 packets, whose hero headers have the same layout.
	/// </summary>
	void HeroRecieved() {
		ushort _h1x = ReadPackage.ReadUShort(); // Hero1 X
		ushort _h1y = ReadPackage.ReadUShort(); // Hero1 Y
		ushort _Weapon = ReadPackage.ReadByte(); // Weapon
		BitArray _Hero1BitArray = new BitArray(new byte[]{ReadPackage.ReadByte()}); // Hero1 BitArray

		// The first packet only creates the partner from ZombiesB[2] at the sent position; its
		// flags take effect from the next packet.
		if(HeroB == null) {
				HeroB = UniScrs.CreateObject(ZombiesB[2], GetCenterPosition(_h1x, _h1y), 0f, false); // Создаем напарника
		}
		else {
			HeroB.GetComponent<HeroBScr>().target = GetCenterPosition(_h1x, _h1y); // Ровняем позицию
			HeroB.GetComponent<HeroBScr>().IsRight = !_Hero1BitArray[0]; // Направление по X
									
			HeroB.GetComponent<HeroBScr>().isDie = _Hero1BitArray[2];
			// Shooting starts only on a rising edge while the partner is not already shooting, and
			// only when the weapon's animation index is valid.
			if(_Hero1BitArray[1] && !HeroB.GetComponent<HeroBScr>().isShooting && InRange(_Weapon - 1, HeroObj.GetComponent<HeroScr>().AnimName)) { // Проверяем стреляет ли герой
				HeroB.GetComponent<HeroBScr>().isShooting = true;
				UniScrs.SetAnim(HeroB, HeroObj.GetComponent<HeroScr>().AnimName[_Weapon - 1], false, 1f);
			}
			// The skin is changed only when it differs from the skin for the sent weapon, which
			// avoids resetting it on every packet.
			if(InRange(_Weapon - 1, HeroObj.GetComponent<HeroScr>().WeaponsName) && UniScrs.GetSkin(HeroB) != HeroObj.GetComponent<HeroScr>().WeaponsName[_Weapon - 1]) {
				UniScrs.SetSkin(HeroB, HeroObj.GetComponent<HeroScr>().WeaponsName[_Weapon - 1]);
			}

			UniScrs.SetAnimFlipX(HeroB, _Hero1BitArray[0]);
		}
	}




   /// <summary>
   /// Converts a world position to a wire offset and drops z. With CenterXY at (100, -200), world
   /// (350, -150) becomes (250, 50).
   /// </summary>
   Vector3 SetCenterPosition(Vector3 pos) {
		return pos - new Vector3(CenterXY.x, CenterXY.y);
	}

	/// <summary>
	/// The inverse of SetCenterPosition: (250, 50) returns to (350, -150) with z at 0.
	/// </summary>
	Vector3 GetCenterPosition(ushort _x, ushort _y) {
		return new Vector3(_x, _y) + new Vector3(CenterXY.x, CenterXY.y);
	}

	/// <summary>
	/// False for a null array, a negative index or an index at or past the end.
	/// </summary>
	private bool InRange(int index, Array array) {
		return array != null && index >= 0 && index < array.Length;
	}

	/// <summary>
	/// Weapon numbers are 1-based, so weapon 0 gives index -1 and is rejected. The index must fit
	/// every array that the bullet code indexes.
	/// </summary>
	private bool IsWeaponIndex(int _Weapon) {
		HeroScr _HeroScr = HeroObj.GetComponent<HeroScr>();
		int i = _Weapon - 1;
		return InRange(i, _HeroScr.WeaponsDmg) && InRange(i, _HeroScr.Effects) &&
			InRange(i, _HeroScr.EffectDeltaX) && InRange(i, _HeroScr.EffectDeltaY) &&
			InRange(i, _HeroScr.Bullets[0].GetComponent<BulletScr>().BulletsSprites);
	}

	/// <summary>
	/// A linear scan that returns true on the first element with a matching ID and false for an
	/// empty array.
	/// </summary>
	bool CheckID(int ID, Transform[] type) {
		for(int i = 0; i < type.Length; i++) {
			if(type[i].GetComponent<IDScr>().ID == ID) {
				return true;
			}
		}
		return false;
	}

	bool CheckID(int ID, GameObject[] type) {
		for(int i = 0; i < type.Length; i++) {
			if(type[i].GetComponent<IDScr>().ID == ID) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first element with a matching ID, or null, so with duplicate IDs the earliest
	/// element wins.
	/// </summary>
	GameObject GetObjectWithID(int ID, Transform[] type) {
		for(int i = 0; i < type.Length; i++) {
			if(type[i].GetComponent<IDScr>().ID == ID) {
				return type[i].gameObject;
			}
		}
		return null;
	}

	GameObject GetObjectWithID(int ID, GameObject[] type) {
		for(int i = 0; i < type.Length; i++) {
			if(type[i].GetComponent<IDScr>().ID == ID) {
				return type[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Plays the click sound, then loads the named scene; the same pattern repeats in the loaders
	/// below.
	/// </summary>
	public void LoadScene(string _Scene) {
		if(isSound) {
			SoundManager.PlaySound(Sounds[25], 1f, true);
		}
		SceneManager.LoadScene(_Scene);
	}

	public void LoadGameLevelScene() {
		if(isSound) {
			SoundManager.PlaySound(Sounds[25], 1f, true);
		}
		// The scene name comes from the LevelList entry at LevelIndex on the LevelsBt object in
		// the open scene.
		SceneManager.LoadScene(GameObject.Find("LevelsBt").GetComponent<LevelsBtScr>().LevelList[LevelIndex].LevelName);
	}

	public void LoadSceneClient() {
		if(isSound) {
			SoundManager.PlaySound(Sounds[25], 1f, true);
		}
		// A guest in multiplayer leaves the room and returns to Main_level, and everyone else goes
		// to the level menu.
		if(isMultiplayer && !isServer) {
			FullDisconnect();
			SceneManager.LoadScene("Main_level");
		}
		else {
			SceneManager.LoadScene("Levels_level");
		}
	}

	public void LoadSceneClientServer() {
		if(isSound) {
			SoundManager.PlaySound(Sounds[25], 1f, true);
		}
		// The host sends level byte 0 so the guest follows it to the menu, and a guest leaves the
		// room instead.
		if(isMultiplayer) {
			if(isServer) {
				SendLevelToClient("Levels_level");
				SceneManager.LoadScene("Levels_level");
			}
			else {
				FullDisconnect();
				SceneManager.LoadScene("Main_level");
			}
		}
		else {
			SceneManager.LoadScene("Levels_level");
		}
	}

	/// <summary>
	/// Only "Game_level", "Game_level2" and "Levels_level" write a level byte. Any other name sends a
	/// package with the type byte alone.
	/// </summary>
	public void SendLevelToClient(string LevelName) {
		if(isMultiplayer && isServer) {
			WriteMiniPackage.StartPackage();
			WriteMiniPackage.AddBytes((byte)6);
			switch(LevelName) {
				case "Game_level":
					WriteMiniPackage.AddBytes((byte)1);
					break;
				case "Game_level2":
					WriteMiniPackage.AddBytes((byte)2);
					break;
				case "Levels_level":
					WriteMiniPackage.AddBytes((byte)0);
					break;
			}
			WriteMiniPackage.EndPackage();
			// Sent reliably through the persistent instance so a scene change is not lost.
			GameObject.Find("GeneralObj").GetComponent<GeneralScr>().GoogleSendMess(WriteMiniPackage.Array, true);
		}
	}

	/// <summary>
	/// Sends LevelIndex + 1, so index 0 sends 1 (Game_level) and index 1 sends 2 (Game_level2).
	/// </summary>
	public void SendGameLevelToClient() {
		if(isMultiplayer && isServer) {
			WriteMiniPackage.StartPackage();
			WriteMiniPackage.AddBytes((byte)6);
			WriteMiniPackage.AddBytes((byte)(LevelIndex + 1));
			WriteMiniPackage.EndPackage();
		GameObject.Find("GeneralObj").GetComponent<GeneralScr>().GoogleSendMess(WriteMiniPackage.Array, true);
		}
	}

	public void CreateServer() {
		GameObject.Find("GeneralObj").GetComponent<GeneralScr>().Invoke("GoogleCreateServer", 0f);
	}

	public void CreateClient() {
		GameObject.Find("GeneralObj").GetComponent<GeneralScr>().Invoke("GoogleClient", 0f);
	}

	public void RestartLevel() {
		if(isSound) {
			SoundManager.PlaySound(Sounds[25], 1f, true);
		}
		// Reloads the active scene by build index, which resets the match through OnSceneLoaded.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void RestartLevelClient() {
		if(isSound) {
			SoundManager.PlaySound(Sounds[25], 1f, true);
		}
		// The host tells the guest to load the host's current level and then reloads it itself.
		if(isMultiplayer && isServer) {
			SendLevelToClient(SceneManager.GetActiveScene().name);
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}
		else {
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}
		
	}

	public void Pause() {
		if(isSound) {
			SoundManager.PlaySound(Sounds[25], 1f, true);
		}
		// Creating this window makes Update report the game as paused, because it looks for
		// WindowPauseObj(Clone).
		GameObject _PauseObj = UniScrs.CreateUIObject(PauseObj, Vector3.zero, 0f, Vector3.zero);
		_PauseObj.GetComponent<GetChilds>().Childs[0].GetComponent<CounterScr>().TargetNumber = GameObject.Find("GameManager").GetComponent<GameManagerScr>().KilledZombies;
	}

	/// <summary>
	/// Increments before returning, so the first ID after a Game_level load is 1. As a ushort, the
	/// value wraps from 65535 to 0.
	/// </summary>
	public ushort GetID() {
		ID++;
		return ID;
	}

	public void GameExit() {
		if(isSound) {
			SoundManager.PlaySound(Sounds[25], 1f, true);
		}
		Application.Quit();
	}

   /// <summary>
   /// Reads the default locale's language code through Android's Java Locale. Any exception returns
   /// "Error", which Start maps to "en".
   /// </summary>
   public static string GetLanguage() {
     try
     {
      AndroidJavaClass AJC = new AndroidJavaClass("java.util.Locale");
      AndroidJavaObject AJO = AJC.CallStatic<AndroidJavaObject>("getDefault");
      return AJO.Call<string>("getLanguage");
     }
     catch (Exception)
     {
        return "Error";
     }
   }

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        RewardAdBt.SetActive(true);
    }

   public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
    {
    }

	/// <summary>
	/// Called by name through Invoke in Update, 0.2 s after a reward is granted.
	/// </summary>
	void PlaySound_18() {
		if(isSound) {
			SoundManager.PlaySound(Sounds[18]);
		}
	}

	/// <summary>
	/// Plays the clip at the given index in Sounds, and only when sound is on.
	/// </summary>
	public void PlaySound(int index) {
		if(isSound) {
			SoundManager.PlaySound(Sounds[index]);
		}
	}

}
