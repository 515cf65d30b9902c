using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UReact;

/// <summary>
/// The first scene, built in code as the Unity scene held it: the services with the components they
/// share an object with, the singletons, the two players with their balls, the hoop, the shooting
/// spots, the cameras and lights, and the UI root built by UReact. Each object is made inactive and
/// given its inspector values; Wake then activates them in the order they were made, as a scene load
/// runs every Awake before the first frame's Starts. Do and Screen are the typed input and what the
/// screen shows.
/// </summary>
public static class Scene {

	static List<GameObject> made = new List<GameObject>();
	static GameObject prefabs;

	/// <summary>
	/// Builds the scene and wakes it. The first Host.Step runs the Starts.
	/// </summary>
	public static void Build(){
		made.Clear();
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		// What the project loaded into the scene from Resources through its editor menus.
		RolePartsManager parts = Add<RolePartsManager>("RoleParts");
		parts.Load();
		parts.LoadMaterials();
		parts.LoadBall();
		foreach(GameObject p in parts.Parts)
			p.AddComponent<SkinnedMeshRenderer>();
		Add<PlayerStaticData>("PlayerStaticData");

		// The lottery corner: the slot, the pack and the four card points.
		GameObject peopleCamera = Go("UIPeopleCamera");
		peopleCamera.AddComponent<Camera>();
		Add<UIPeopleCameraManager>(peopleCamera).SlotPath = Path("SlotPath", peopleCamera);
		for(int i = 1; i <= 4; i++)
			Go("CardPoint" + i, Go("CardPoints")).tag = "CardPoints";
		LotteryContext lottery = Add<LotteryContext>("LotteryContext");
		lottery.SlotGO = Go("Slot", lottery.gameObject);
		Add<SlotShining>("SlotShining", lottery.SlotGO);
		lottery.UIPeopleCamera = peopleCamera;
		lottery.Coins = Go("Coins", lottery.gameObject);
		lottery.Diamonds = Go("Diamonds", lottery.gameObject);
		lottery.par = Go("par", lottery.gameObject);
		OpenBag bag = Add<OpenBag>("Pack", lottery.gameObject);
		lottery.Pack = bag.gameObject;
		bag.gameObject.AddComponent<TweenScale>();
		bag.BagPartical = Go("BagPartical", bag.gameObject);
		bag.BagPartical.AddComponent<ParticleEmitter>();
		bag.FlyPoint = Go("FlyPoint", bag.gameObject);
		// The cards' flight speeds: each card flies for about a second.
		bag.A = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
		bag.v1 = 1;
		bag.v2 = 1.2f;
		bag.v3 = 1.4f;
		bag.v4 = 1.6f;
		RollAndRoll roll = Add<RollAndRoll>("RollAndRoll");
		roll.slot = Go("slot", roll.gameObject);
		Add<LotteryLogic>("LotteryLogic");
		LuckyResourcesPool pool = Add<LuckyResourcesPool>("LuckyResourcesPool");
		pool.Load();
		// The bags lend their meshes to the pack; a card's label names its item and follows it.
		bag.gameObject.AddComponent<MeshFilter>();
		foreach(GameObject b in pool.Bags)
			b.AddComponent<MeshFilter>();
		foreach(GameObject info in pool.CardInfos){
			info.AddComponent<UIAnchor>();
			info.AddComponent<UIStretch>();
			info.AddComponent<UIWidget>();
			Go("Pic", info).AddComponent<UISprite>();
			Go("Rank", info).AddComponent<UISprite>();
			Go("Shining", info).AddComponent<UIWidget>();
			Go("AddText", info).AddComponent<UILabel>();
		}
		lottery.Coins.AddComponent<ParticleSystem>();
		lottery.Diamonds.AddComponent<ParticleSystem>();

		// The UI root, with the services and managers that sit on it. Its dunk fire and click
		// particle are under Game's Firebg and DunkLimitMove, where AfterReloadUI put them.
		GameObject ui = ViewPresenter.Build("UI");
		ui.SetActive(false);
		made.Add(ui);
		Serialize(ui.AddComponent<UIService>());
		BuildCards cards = Serialize(ui.AddComponent<BuildCards>());
		cards.CCC = Prefab("card");
		GameObject fire = Go("Fire1", cards.CCC);
		fire.AddComponent<ParticleSystem>();
		fire.AddComponent<Renderer>();
		cards.CCC.AddComponent<CardAnim>().Fire1 = fire;
		cards.Camera = peopleCamera.GetComponent<Camera>();
		SelfUIManager self = Serialize(ui.AddComponent<SelfUIManager>());
		// The tutorial's overlay: a tap on it answers the steps that wait for a tap.
		Add<NewPlayerTeach>("NewPlayerTeach", ui.FindChild("PanelRoot")).gameObject.AddComponent<BoxCollider>();
		self.NoNet = Prefab("NoNetWindow");
		GameObject noNet = Go("NoNet", self.NoNet);
		noNet.AddComponent<UIAnchor>();
		noNet.AddComponent<UISprite>();
		self.NoNet.AddComponent<UIAnchor>();
		self.NoNet.AddComponent<UIStretch>();
		GameObject game = Game.Current.gameObject;
		self.DunkFire = Go("DunkFire", game.FindChild("Firebg"));
		self.DunkFire.AddComponent<ParticleSystem>();
		self.ClickParticle = Go("ClickParticle", game.FindChild("DunkLimitMove"));
		self.ClickParticle.AddComponent<ParticleSystem>();
		Add<AnimationContext>("AnimationContext");
		Wake();
		// The bag shows only while a pack is opened (LotteryContext.SetInView).
		bag.gameObject.SetActive(false);

		// The release preset, applied as the project did before a release build, with every view of
		// the UI shown as the editor had them.
		TestData test = Add<TestData>("TestData");
		BuildAPKPreparation prep = Add<BuildAPKPreparation>("BuildAPKPreparation");
		prep.TopCamera = Go("TopCamera").AddComponent<Camera>();
		prep.testdate = test;
		prep.build = cards;
		prep.UI = ui;
		game.SetActive(true);
		prep.AfterReloadUI();
		game.SetActive(false);
		// A touch picks the card under the finger; here each card is tapped by its own name.
		foreach(GameObject c in cards.cards)
			c.name = "card" + (c.GetComponent<CardAnim>().order + 1);

		// Singletons.
		Add<UnityConnectJava>("UnityConnectJava");
		Add<UnityHandler>("__UnityHandler");
		Add<MusicManager>("MusicManager").LoadMusic();
		Add<RedPointManager>("RedPointManager");
		FocusOnPart focus = Add<FocusOnPart>("FocusOnPart");
		focus.Camera = Go("PeopleCamera", focus.gameObject);
		foreach(string anchor in new[] { "PeopleCameraInit", "ball", "beard", "coat", "down_left", "down_right", "hair", "head", "headgear", "pant", "shoe", "up_left", "up_right" })
			Go(anchor, focus.gameObject);
		CarAnimation cars = Add<CarAnimation>("CarAnimation");
		cars.LeftCar = Go("LeftCar", cars.gameObject);
		cars.RightCar = Go("RightCar", cars.gameObject);
		GestureManager gestures = Add<GestureManager>("GestureManager");
		Add<ListenEscape>("ListenEscape");
		Add<LockStepManager>("LockStepManager");
		GameObject movers = Add<PlayerMoveManager>("PlayerMoveManager").gameObject;
		// Its movers, <role>_<clip> (attack and guard twice, _1 and _2), each playing its clip.
		foreach(string role in new[] { "MainPlayer", "RemotePlayer" })
			foreach(AnimationClip clip in Resources.LoadAll("RoleAnims", typeof(AnimationClip)).Cast<AnimationClip>().Where(c => c.name.EndsWith("_move")))
				foreach(string n in clip.name.StartsWith("postup") ? new[] { "" } : new[] { "_1", "_2" })
					Go(role + "_" + clip.name + n, movers).AddComponent<Animation>().AddClip(clip, clip.name);
		Add<PlayerMoveManager2>("PlayerMoveManager2");
		Add<FSMLog>("FSMLog");
		Add<TestEmotion>("TestEmotion");
		Add<SkynetCoreTest>("SkynetCoreTest");

		// The network: GameNetManager and its service share an object; the core, receiver and sender
		// are its children, laid out as SkynetCoreTest.Gen does.
		GameNetManager net = Add<GameNetManager>("GameNetManager");
		net.gameObject.AddComponent<GameNetService>();
		net.login_ip = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";
		net.login_port = int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5678");
		net.core = Add<SkynetCore>("SkynetCore", net.gameObject);
		net.core.receiver = Add<SkynetReceiver>("SkynetReceiver", net.gameObject);
		net.core.sender = Add<SkynetSender>("SkynetSender", net.gameObject);

		// The court: the hoop on its stand, the backboard, the floor.
		GameObject stand = Go("Hoop");
		Add<Shake>(stand);
		GameObject basketry = Go("Basketry", stand);
		basketry.transform.position = new Vector3(0, 3.05f, 0);
		basketry.AddComponent<BasketryService>();
		basketry.AddComponent<BasketryCollision>();
		BasketryManager hoop = Add<BasketryManager>(basketry);
		hoop.Center = Point("Center", basketry, basketry.transform.position, 0);
		hoop.NormalShot1 = Emitter("NormalShot1", basketry);
		hoop.NormalShot2 = Emitter("NormalShot2", basketry);
		hoop.NetShot1 = Emitter("NetShot1", basketry);
		hoop.NetShot2 = Emitter("NetShot2", basketry);
		Box("Check", basketry, new Vector3(0, 2.95f, 0), new Vector3(0.3f, 0.05f, 0.3f), true).AddComponent<CheckCollision>();
		for(int i = 0; i < 8; i++){
			float a = i * MathF.PI / 4;
			SphereComponent rim = Body<SphereComponent>("Sphere_" + i, basketry, new Vector3(0.23f * MathF.Sin(a), 3.05f, 0.23f * MathF.Cos(a)));
			rim.radius = 0.02f;
			rim.gameObject.AddComponent<BasketryPartCollision>();
		}
		GameObject board = Box("Board", null, new Vector3(0, 3.35f, 0.38f), new Vector3(1.8f, 1.05f, 0.05f), false);
		board.AddComponent<BackboardCollision>();
		board.AddComponent<BoardService>();
		BackboardManager backboard = Add<BackboardManager>(board);
		backboard.Line = Go("Line", board);
		backboard.Plus = Go("Plus", board);
		backboard.Gold = Go("Gold", board);
		BoardAgent boardAgent = Add<BoardAgent>(board);
		boardAgent.Name = "Board";
		Box("Groud", null, new Vector3(0, -0.05f, 0), new Vector3(30, 0.1f, 30), false);

		// Cameras and lights.
		GameObject main = Go("Main Camera");
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0, 3, -9);
		gestures.GestureCamera = main.AddComponent<Camera>();
		CameraManager cameraManager = Add<CameraManager>(main);
		cameraManager.Base_Parent = Go("CameraBase");
		MainCameraService paths = Add<MainCameraService>(Go("MainCameraService"));
		foreach(FieldInfo f in typeof(MainCameraService).GetFields().Where(f => f.FieldType == typeof(CameraPathGroup)))
			f.SetValue(paths, Path(f.Name, main));
		// The dunk points stand on the court: the camera moves under them during a dunk.
		paths.Main_DunkPoint = Go("Main_DunkPoint");
		paths.Remote_DunkPoint = Go("Remote_DunkPoint");
		GameObject people = Go("PeopleCameraService");
		people.AddComponent<Camera>();
		people.AddComponent<PeopleCameraService>();
		Add<RemoteCameraService>("RemoteCameraService");
		LightService lights = Add<LightService>("LightService");
		lights.Indoor = Go("Indoor", lights.gameObject);
		lights.Beach = Go("Beach", lights.gameObject);
		lights.attacker1 = Lamp("attacker1", lights.gameObject);
		lights.attacker2 = Lamp("attacker2", lights.gameObject);
		lights.defender1 = Lamp("defender1", lights.gameObject);
		lights.defender2 = Lamp("defender2", lights.gameObject);

		// The game's services.
		GameContext context = Add<GameContext>("GameContextService");
		context.gameObject.AddComponent<GameContextService>();
		foreach(string spots in new[] { "P1", "P2", "P3_Solo1", "P4_Solo2", "P1_Shoot", "P2_Shoot", "PostUp_Solo1", "PostUp_Solo2" })
			typeof(GameContext).GetField(spots).SetValue(context, Spots(spots));
		MainLoopManager loop = Add<MainLoopManager>("FrameService");
		loop.gameObject.AddComponent<FrameService>();
		OGContext og = Add<OGContext>("OG");
		og.Name = "OG";
		Add<LocalService>("LocalService");
		Add<LightingMapManager>(Add<SceneManagerService>("SceneManagerService").gameObject);
		Add<SingleGameService>(Add<SingleGame>("SingleGameService").gameObject);
		Add<DailyDataService>("DailyDataService");
		Add<CheckGoalService>("CheckGoalService");
		Add<CheckResetService>("CheckResetService");
		Add<RoundService>("RoundService");
		Add<NetAnimService>("Net").gameObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 1 }, "NetAnim");

		// The two players; IsMain names their services before they wake.
		PlayerAgent mainPlayer = Player("MainPlayer", true, parts);
		PlayerAgent remotePlayer = Player("RemotePlayer", false, parts);
		// The hoop's ring, through which a dunked ball drops (or off which it pops).
		mainPlayer.Ball.Ring = remotePlayer.Ball.Ring = basketry;
		cameraManager.Player = mainPlayer.gameObject;
		loop.Agents.AddRange(new Agent[] { mainPlayer, remotePlayer, og, boardAgent });
		Wake();
		// The editor loads that read the active hierarchy.
		foreach(PlayerAgent p in new[] { mainPlayer, remotePlayer }){
			p.GetComponent<PlayerManager>().AM.Load();
			p.GetComponent<PlayerManager>().Hoop.Load();
		}
	}

	/// <summary>
	/// A player: PlayerService, PlayerManager, HeadMove and PlayerAgent on one object, the avatar
	/// with its bones, the ball in hand, the shadow, the ball rack, and the points it stands on.
	/// </summary>
	static PlayerAgent Player(string name, bool isMain, RolePartsManager parts){
		GameObject go = Go(name);
		Add<PlayerService>(go).IsMain = isMain;
		PlayerManager pm = Add<PlayerManager>(go);
		HeadMove head = Add<HeadMove>(go);
		PlayerAgent agent = Add<PlayerAgent>(go);
		agent.Name = name;
		agent.playRole = isMain ? PlayerRole.MainPlayer : PlayerRole.RemotePlayer;

		GameObject model = Go("Model", go);
		pm.AM = Add<AvatarManager>(model);
		pm.AM.source = parts;
		pm.AM.BonesRoot = Go("Bip01", model);
		GameObject hand = Go("Bip01 R Hand", pm.AM.BonesRoot);
		head.MyHead = Go("Bip01 Head", pm.AM.BonesRoot);
		pm.PAM = Add<PlayerAnimManager>(model);
		pm.PAM.Load();

		BallManager ball = Add<BallManager>("Ball", go);
		ball.tag = isMain ? "Ball_1" : "Ball_2";
		ball.IsMain = isMain;
		ball.Player = go;
		ball.sources = parts;
		ball.parent = Go("BallParent", hand);
		ball.parent2 = Go("BallParent2", hand);
		ball.fire = Go("fire", ball.gameObject);
		ball.DunkFly = Go("DunkFly", ball.gameObject);
		ball.DunkShine = Go("DunkShine", ball.gameObject);
		ball.DunkShine.AddComponent<ParticleSystem>();
		ball.BlockPoint = Go("BlockPoint", ball.gameObject);
		ball.BallBody = Go("ball_body", ball.gameObject);
		ball.BallBody.AddComponent<MeshRenderer>();
		ball.gameObject.AddComponent<DBodyComponent>();
		Add<SphereComponent>(ball.gameObject).radius = 0.12f;
		Add<BallCollision>(ball.gameObject);
		pm.BM = ball;
		agent.Ball = ball;

		pm.Shadow = Add<ProjectorManager>("Shadow", go);
		pm.Hoop = Add<BasketHoopManager>("BallRack", go);
		pm.Hoop.sources = parts;
		for(int i = 1; i <= 3; i++){
			Go("Ball_" + i, pm.Hoop.gameObject);
			Go("mesh", pm.Hoop.gameObject.FindChild("Ball_" + i)).AddComponent<MeshRenderer>();
			Go("pos_" + i, pm.Hoop.gameObject);
		}
		pm.StealedPartical = Add<ParticleSystem>("StealedPartical", go).gameObject;
		GameObject points = Go(name + "Points");
		pm.ShowPoint = Go("ShowPoint", points);
		pm.AnimPoint = Go("AnimPoint", points);
		pm.MatchPoint = Go("MatchPoint", points);
		pm.DunkAttackPoint = Go("DunkAttackPoint", points);
		pm.DunkGuardPoint = Go("DunkGuardPoint", points);
		return agent;
	}

	/// <summary>
	/// A spot root whose children are named after the ShootPoint members, each facing the hoop:
	/// inside the three-point line on an arc, then outside it, as PlayerAgent counts threes (spots
	/// above 1 in the shooting duels' *_Shoot roots, above 4 elsewhere).
	/// </summary>
	static GameObject Spots(string name){
		GameObject root = Go(name);
		int near = name.EndsWith("_Shoot") ? 2 : 5;
		foreach(ShootPoint sp in Enum.GetValues(typeof(ShootPoint))){
			float a = -60 + (int)sp % near * 120f / (near - 1), d = (int)sp < near ? 4.5f : 7;
			Point(sp.ToString(), root, new Vector3(-MathF.Sin(a * MathF.PI / 180) * d, 0, -MathF.Cos(a * MathF.PI / 180) * d), a);
		}
		return root;
	}

	/// <summary>
	/// A point with its PointInfo filled from its transform, as the project's "Handle" menu did.
	/// </summary>
	static GameObject Point(string name, GameObject parent, Vector3 position, float yaw){
		GameObject go = Go(name, parent);
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0, yaw, 0);
		Add<PointInfo>(go).Handle();
		return go;
	}

	/// <summary>
	/// A static body of the physics world.
	/// </summary>
	static T Body<T>(string name, GameObject parent, Vector3 position) where T : ColliderComponent {
		GameObject go = Go(name, parent);
		go.transform.position = position;
		go.AddComponent<DBodyComponent>();
		return Add<T>(go);
	}

	static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger){
		Box3DComponent box = Body<Box3DComponent>(name, parent, position);
		box.Scale = size;
		box.isTrigger = trigger;
		return box.gameObject;
	}

	static GameObject Emitter(string name, GameObject parent){
		GameObject go = Go(name, parent);
		go.AddComponent<ParticleEmitter>();
		return go;
	}

	static GameObject Lamp(string name, GameObject parent){
		GameObject go = Go(name, parent);
		go.AddComponent<Light>();
		return go;
	}

	/// <summary>
	/// A camera path with two points, walked by walker.
	/// </summary>
	static CameraPathGroup Path(string name, GameObject walker){
		GameObject go = Go(name);
		CameraPathGroup path = Add<CameraPathGroup>(go);
		path.PathName = name;
		path.itp = go.AddComponent<iTweenPath>();
		path.Walker = walker;
		path.time = 1;
		Go("Point1", go);
		Go("Point2", go).transform.localPosition = Vector3.up;
		return path;
	}

	/// <summary>
	/// A new object: a root starts inactive and is activated by Wake, a child goes under parent.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null){
		GameObject go = new GameObject(name);
		if(parent == null){
			go.SetActive(false);
			made.Add(go);
		}
		else
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// A prefab: outside the scene, so that its copies wake as instances.
	/// </summary>
	static GameObject Prefab(string name){
		GameObject go = new GameObject(name);
		go.transform.parent = prefabs.transform;
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component {
		return Add<T>(Go(name, parent));
	}

	static T Add<T>(GameObject go) where T : Component {
		return Serialize(go.AddComponent<T>());
	}

	/// <summary>
	/// Gives the public fields what Unity's serializer gives them: no curve, list, array or
	/// serializable class is null. A curve the scene held is unknown, so it rises from 0 to 1.
	/// </summary>
	static T Serialize<T>(T o){
		foreach(FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)){
			Type t = f.FieldType;
			if(f.GetValue(o) != null)
				continue;
			if(t == typeof(AnimationCurve))
				f.SetValue(o, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
			else if(t.IsArray)
				f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
			else if(t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) : t.IsClass && t.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				f.SetValue(o, Serialize(Activator.CreateInstance(t)));
		}
		return o;
	}

	/// <summary>
	/// Activates the objects made since the last Wake, in the order they were made.
	/// </summary>
	static void Wake(){
		foreach(GameObject go in made)
			go.SetActive(true);
		made.Clear();
	}

	static float waitUntil;

	/// <summary>
	/// One typed command, as the device's touch screen and keys give it: click NAME, doubleclick
	/// NAME, drag NAME DX DY, type NAME TEXT, key KEY, wait SECONDS, screen, quit. False while a
	/// wait still runs, so the caller keeps the command for a later frame.
	/// </summary>
	public static bool Do(string line){
		if(Time.realtimeSinceStartup < waitUntil)
			return false;
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
		switch(w.Length > 0 ? w[0] : ""){
			case "click":
			case "doubleclick":
			case "drag":
			case "type":
				if(go == null)
					Console.WriteLine("no active object " + w[1]);
				else if(w[0] == "type")
					go.GetComponent<UIInput>().value = line.Split(' ', 3)[2];
				else if(w[0] != "drag")
					UICamera.Notify(go, w[0] == "click" ? "OnClick" : "OnDoubleClick", null);
				else{
					UICamera.Notify(go, "OnPress", true);
					UICamera.Notify(go, "OnDrag", new Vector2(float.Parse(w[2]), float.Parse(w[3])));
					UICamera.Notify(go, "OnPress", false);
				}
				break;
			case "key":
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				break;
			case "wait":
				waitUntil = Time.realtimeSinceStartup + float.Parse(w[1]);
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("commands: click NAME, doubleclick NAME, drag NAME DX DY, type NAME TEXT, key KEY, wait SECONDS, screen, quit");
				break;
		}
		return true;
	}

	/// <summary>
	/// What the screen shows: each visible view outside or inside the switcher, the text of its
	/// labels, the sprites its code set, its bound values, its child views that are hidden, then
	/// the Head bar's coins and diamonds.
	/// </summary>
	public static string Screen(){
		StringBuilder s = new StringBuilder();
		Transform panel = GameObject.FindWithTag("ViewPresenter").transform.FindChild("PanelRoot");
		Transform change = ViewSwitcher.GetSwitcher("Change").transform;
		View head = null;
		foreach(Transform t in panel.Cast<Transform>().Concat(change.Cast<Transform>())){
			View v = t.GetComponent<View>();
			if(v == null || v is ViewSwitcher || !t.gameObject.activeInHierarchy)
				continue;
			s.AppendLine(t.name);
			foreach(UILabel l in t.GetComponentsInChildren<UILabel>())
				if(l.text != "")
					s.AppendLine("  " + l.name + ": " + l.text);
			foreach(UISprite p in t.GetComponentsInChildren<UISprite>())
				if(!string.IsNullOrEmpty(p.spriteName) && p.spriteName != p.GetComponent<Image>()?.Src)
					s.AppendLine("  " + p.name + ": [" + p.spriteName + "]");
			foreach(FieldInfo f in v.GetType().GetFields().Where(f => f.FieldType.Namespace == "UReact" && f.FieldType.GetProperty("Value") != null))
				s.AppendLine("  " + f.Name + " = " + Value(v, f.Name));
			foreach(FieldInfo f in v.GetType().GetFields().Where(f => typeof(View).IsAssignableFrom(f.FieldType)))
				if(f.GetValue(v) is View c && !c.gameObject.activeSelf)
					s.AppendLine("  " + f.Name + " hidden");
			if(t.name == "Head")
				head = v;
		}
		// What lies over the 3D scene: the item of each turned card.
		foreach(Transform t in panel)
			if(t.GetComponent<View>() == null && t.gameObject.activeInHierarchy && t.GetComponentInChildren<UILabel>() != null)
				s.AppendLine("card " + t.name + ": " + string.Join(" ", t.GetComponentsInChildren<UIWidget>().Select(w => (w as UILabel)?.text ?? (w as UISprite)?.spriteName).Where(x => !string.IsNullOrEmpty(x))));
		if(head != null)
			s.AppendLine("coins " + Value(head, "gold") + ", diamonds " + Value(head, "cash"));
		return s.ToString();
	}

	static object Value(View v, string field){
		object w = v.GetType().GetField(field).GetValue(v);
		return w == null ? null : w.GetType().GetProperty("Value").GetValue(w);
	}
}
