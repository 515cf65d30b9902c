/*
 * Runs an equipment screen that lists the player's owned items of one category in ten recycled
 * slots, lets the player wear or remove them, and in a level-up mode feeds selected items as
 * experience into the item held in Key. Enabling the view runs ViewStart, which picks a category
 * through GoodsClick2, RefreshItem and SetContent; SetContent builds and sorts CurrentList inside
 * an asynchronous role callback and fills the slots, and UpdateItems then refills slots as the
 * EndlessList wraps, using count as its cursor. ChangeCompound enters level-up mode; LevelUpCloth
 * toggles picks and tallies their experience and coin cost, and Compound pays before
 * ComCompoundLALALA consumes the picks and rolls attribute gains. Gate_CanTouch blocks input while
 * panels animate until OpenGate runs, and StatisticsAbility recomputes the shoot, block and steal
 * totals that are saved when the view is disabled.
 */
using UnityEngine;
using UReact;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;

public class Item : View
{
	public UReact.ViewAction Drag;
	public UReact.ViewAction DragStart;
	public UReact.ViewAction Click;
	/// <summary>
	/// Set in Initialize so other code can reach the live view.
	/// </summary>
	public static Item Current;
	/// <summary>
	/// getThingItems collects these ten slots by reflection on public field names containing
	/// lowercase "thing", and ChangeCloth and LevelUpCloth look a slot up by the clicked view's
	/// name, so these names must match the slot views.
	/// </summary>
	public ThingItem thing1;
	public ThingItem thing2;
	public ThingItem thing3;
	public ThingItem thing4;
	public ThingItem thing5;
	public ThingItem thing6;
	public ThingItem thing7;
	public ThingItem thing8;
	public ThingItem thing9;
	public ThingItem thing10;

	/// <summary>
	/// SetThreeModuleBg finds these by the name pattern category + "Background", so each field name
	/// must start with its category string.
	/// </summary>
	public Image headBackground;
	public Image hairBackground;
	public Image coatBackground;
	public Image pantBackground;
	public Image shoeBackground;
	public Image headgearBackground;
	public Image protectBackground;
	public Image ballBackground;

	public UReact._int Shoot_value;
	public UReact._int Block_value;
	public UReact._int Steal_value;
	public UReact._int ShootAdd_value;
	public UReact._int BlockAdd_value;
	public UReact._int StealAdd_value;

	public UReact._int Select_CurrentValue;
	public UReact._string Select_item;
	public UReact._string Select_item2;
	public UReact._string Select_expword;
	public UReact._string Select_RandomValue1;
	public UReact._string Select_RandomValue2;
	/// <summary>
	/// Recycled scroll list; its UpIt callback drives UpdateItems and its ItemAmount is set to the
	/// full entry count in SetContent.
	/// </summary>
	public EndlessList ThingItem;
	
	public Image AbilityPanel;
	public Image LevelUpPanel;
	public Image ChangeModeGate;
	
	public Image Select_exp;
	public Image Select_addexp;
	public Image UnMax;
	public Image NoSelectThing;
	public Image SelectPic;
	public Image SelectPic2;

	public Image ValueImage_1;
	public Image ValueImage_2;
	public Image ValueImage_3;

	public Image Value2Image_1;
	public Image Value2Image_2;
	public Image Value2Image_3;

	public Label AddValue_1;
	public Label AddValue_2;
	public Label AddValue_3;

	public Image HairRedPoint;
	public Image CoatRedPoint;
	public Image PantRedPoint;
	public Image ShoeRedPoint;
	public Image HeadgearRedPoint;
	public Image ProtectRedPoint;
	public Image BallRedPoint;
	/// <summary>
	/// While false, UpdateItems ignores wrap callbacks; it stays false from RefreshItem until the
	/// SetContent callback has refilled the slots.
	/// </summary>
	private bool Gate_UpdateItem = true;
	private bool Gate_InitOneList = true;
	/// <summary>
	/// Cleared during panel and experience animations and set again by OpenGate, which the
	/// animations call when they finish.
	/// </summary>
	private bool Gate_CanTouch = true;

	public Label Max;
	public Label FullLabel;
	public Label ChangeModeGateLabel;
	
	/// <summary>
	/// Coin cost per experience point consumed: an item with 30 exp adds 300 to UpdateNeedMoney.
	/// </summary>
	private int ExpToCoin = 10;
	/// <summary>
	/// Size of the Key item's current level band and its progress within it, both filled by
	/// GetYellowExp.
	/// </summary>
	public int CurrentLimitExp = 0;
	public int CurrentExp = 0;
	/// <summary>
	/// Levels gained by the last compound; ExperienceAnim reads it to decide how many full bar
	/// sweeps to play.
	/// </summary>
	public int UpAmount = 0;

	public Label CurrentValue;
	public Label AddValue;

	/// <summary>
	/// Each starts at 20 (see SetInitAbilityValue) and StatisticsAbility adds the attribute of
	/// every worn item of matching type.
	/// </summary>
	public int ShootAbility = 20;
	public int BlockAbility = 20;
	public int StealAbility = 20;
	
	public Group ItemRight;
	public Image Flow;
	private List<ItemData> m_CurrentList = new List<ItemData>();
	public List<ItemData> CurrentList;
	private List<OwnThingsInfo> OwnList;
	/// <summary>
	/// Key ids the player is wearing, captured when level-up mode opens; SetPerItemData leaves them
	/// out of the level-up list.
	/// </summary>
	private List<int> SelfCloth = new List<int>();
	private bool Gate_FullAnim = false;
	public UReact._int UpdateNeedMoney;
	private float PositionOne;
	private float PositionTwo;
	/// <summary>
	/// One past the index of the last CurrentList entry on screen, so the visible window is
	/// CurrentList[count - things.Count .. count - 1].
	/// </summary>
	private int count;
	private int ItemAmount;
	/// <summary>
	/// Total exp of the items in SelectedItem, kept in step by LevelUpCloth.
	/// </summary>
	private int Compound_AddExp;

	/// <summary>
	/// Bonus of the previewed item per stat; SetCurrentAddSlip subtracts it from the lower bars.
	/// </summary>
	private int add1;
	private int add2;
	private int add3;

	/// <summary>
	/// key_id of the item last clicked in wear mode, and the target of level-up; 0 means none.
	/// </summary>
	public int Key = 0;
	/// <summary>
	/// Category shown in level-up mode, used by ComCompoundLALALA to rebuild the list;
	/// InChangeModeClazz is the wear-mode category that Back returns to.
	/// </summary>
	private string CurrentClazz;
	private string InChangeModeClazz;
	private bool Have_InitList = false;
	/// <summary>
	/// True after RefreshItem so SetContent scrolls to the top and refills from entry 0; item
	/// clicks call SetContent directly with it false so the current scroll window is kept.
	/// </summary>
	private bool Gate_NeedRebuildList;
	
	private int CurrentItemLevel;
	/// <summary>
	/// Key ids picked for consumption in level-up mode.
	/// </summary>
	public List<int> SelectedItem = new List<int>();
	public float diff = 0.2f;
	private ItemKind InWhichKind;
	private ItemMode InWhichMode;

	private List<ThingItem> things;
	private List<FieldInfo> Backgrounds;
	private List<ItemInfoPart> ThingsDataList;

	/// <summary>
	/// Builds the slot list once and caches it, ordered by each slot's order; every method that
	/// indexes things depends on this having run first.
	/// </summary>
	private List<ThingItem> getThingItems(){
		return things ?? (things = GetType().GetFields(BindingFlags.Instance|BindingFlags.Public)
				                           .Where(e => e.Name.Contains("thing")).Select(e => e.GetValue(this) as ThingItem).OrderBy(e => e.order).ToList());
	}

	private List<FieldInfo> getBackgrounds() {
		return Backgrounds ?? (Backgrounds = GetType().GetFields(BindingFlags.Instance|BindingFlags.Public).Where(e => e.Name.Contains("Background")).ToList());
	}

	/// <summary>
	/// Stores the filtered table in ThingsDataList as well as returning it, and SetContent reads
	/// the field rather than the result.
	/// </summary>
	private List<ItemInfoPart> GetThingsDataList(string ThingName) {
		ThingsDataList = StaticStore<ItemInfo>.Load().Infos.Where(e => e.clazz == ThingName).ToList();
		return ThingsDataList;
	}
	public override void Initialize()
	{
		base.Initialize();
		Current = this;
	}
	
	/// <summary>
	/// Builds the screen before the red points are set, which SetRed does after a short wait, then
	/// sends the main player model four display messages.
	/// </summary>
	public override void OnViewEnabled()
	{
		base.OnViewEnabled();
		ViewStart();
		StartCoroutine(SetRed());
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Show());
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Show_Idle());
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.StandItemPoint());
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.SelectParent2());
	}
	
	/// <summary>
	/// Clears focus, slides the right group out, drops any stat preview and saves the current
	/// ability totals.
	/// </summary>
	public override void OnViewDisabled()
	{
		base.OnViewDisabled();
		FocusOnPart.Instance.Focus (-2);
		AnimationContext.Instance.StartAnim9(ItemRight,false);
		ClickHandOnValue();
		SaveSelfAbility();
	}

	/// <summary>
	/// Resets to wear mode with no Key each time the view opens; the tutorial at step 24 opens on
	/// coat, otherwise head.
	/// </summary>
	public void ViewStart(){
		DeativeAllThing();
		StatisticsAbility();
		EndlessListInit();
		// Subscribing only while the callback is empty stops repeated enables from adding
		// UpdateItems more than once.
		if(ThingItem.UpIt == null){
			ThingItem.UpIt += UpdateItems;
		}
		AnimationContext.Instance.StartAnim9(ItemRight,true);
		Gate_UpdateItem = false;
		ThingItem.IsWrapContent = false;
		InWhichMode = ItemMode.Change;
		Key = 0;
		ChangeModeGate.Deactivate();
		if(NewPlayerTeach.Instance.IsInTeach() && NewPlayerTeach.Instance.GetStep() == 24){
			GoodsClick2 ("coat");
		}
		else{
			GoodsClick2 ("head");
		}
	}
	/// <summary>
	/// Runs the list setup only once per view instance.
	/// </summary>
	public void EndlessListInit(){
		if(Have_InitList)
			return;
		ThingItem.GetListData();
		ThingItem.SortBasedOnScrollMovement();
		ThingItem.Init();
		Have_InitList = true;
	}

	/// <summary>
	/// With 10 slots after a rebuild, count is 10: a "GoUp" wrap gives the slot CurrentList[10] and
	/// moves count to 11, and a later "GoDown" moves count back to 10 and gives the slot
	/// CurrentList[0].
	/// </summary>
	public void UpdateItems(Transform trans, int index, string direction){
		if(!Gate_UpdateItem){
			return;
		}
		if(direction == "GoUp"){
			things[index].SetContent(CurrentList[count]);
			things[index].SetIsSelect(CurrentList[count]);
			count++;
		}
		else if(direction == "GoDown"){
			count--;
			things[index].SetContent(CurrentList[count - things.Count]);
			things[index].SetIsSelect(CurrentList[count - things.Count]);
		}
	}

	/// <summary>
	/// Category button handler; the view's name is the category string, such as "coat". Wear mode
	/// also clears the stat preview and refreshes all red point sprites.
	/// </summary>
	public void GoodsClick(View v){

		if(!Gate_CanTouch){
			return;
		}
		MusicManager.Instance.ClickButton();
		SetThreeModuleBg(v.name);
		if(InWhichMode == ItemMode.Change){
			RefreshItem(v.name);
			ClickHandOnValue();
			ChangeModeGate.Deactivate();
			InChangeModeClazz = v.name;
			RedPointManager.Instance.SetRedPoint(v.name,false);
			SetRedPoint();
			Tail.Current.RefreshClothRed();
		}
		else if(InWhichMode == ItemMode.Levelup){
			CurrentClazz = v.name;
			RedPointManager.Instance.SetRedPoint(v.name,false);
			SetRedPoint();
			RefreshItem(v.name);
		}
	}

	/// <summary>
	/// Code-driven category switch: unlike GoodsClick it skips the touch gate, click sound, preview
	/// reset and red point sprite refresh.
	/// </summary>
	public void GoodsClick2(string name){
		
		SetThreeModuleBg(name);
		if(InWhichMode == ItemMode.Change){
			RefreshItem(name);
			ChangeModeGate.Deactivate();
			InChangeModeClazz = name;
			RedPointManager.Instance.SetRedPoint(name,false);
		}
		else if(InWhichMode == ItemMode.Levelup){
			CurrentClazz = name;
			RefreshItem(name);
			RedPointManager.Instance.SetRedPoint(name,false);
		}
	}

	/// <summary>
	/// Maps the category to a kind through GetClazz: 1 to 6 and 8 (head) are cloth, 7 (ball) is
	/// ball, and 0 from an unknown name is None, in which case ChangeCloth sends no model change.
	/// </summary>
	public void RefreshItem(string clazz){
		Gate_NeedRebuildList = true;
		Gate_UpdateItem = false;
		ThingItem.IsWrapContent = false;
		int a = GetClazz(clazz);
		if((a >= 1 && a <= 6) || a == 8){
			InWhichKind = ItemKind.Cloth;
		}
		else if(a == 7){
			InWhichKind = ItemKind.Ball;
		}
		else{
			InWhichKind = ItemKind.None;
		}
		SetContent(clazz);
	}
	
	/// <summary>
	/// All work runs in the GetUserRole callback, whose first argument is the Role passed on to
	/// SetPerItemData. Each owned item of the category is paired with the first static entry of the
	/// same id, then the list is sorted by descending order.
	/// </summary>
	public void SetContent(string clazz){
		Skynet.ServiceRef("UIService").sendcb("GameContextService", "GetUserRole", new Action<object[]>(delegate(object[] objs){
			OwnList = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.clazz == GetClazz(clazz)).ToList();
			GetThingsDataList(clazz);
			m_CurrentList.Clear();
			for(int i = 0; i < OwnList.Count; i++){
				for(int j = 0; j < ThingsDataList.Count; j++){
					if(OwnList[i].id == ThingsDataList[j].id){
						SetPerItemData(i, j, objs);
						break;
					}
				}
			}
			getThingItems();
			CurrentList = m_CurrentList.OrderByDescending(e => e.order).ToList();
			ItemAmount = Mathf.Min(CurrentList.Count, things.Count);
			ThingItem.ItemAmount = CurrentList.Count;
			things.ForEach(e => e.Activate());
			// Hides slots whose order is larger than the entry count: with 3 entries, slots of
			// order 4 and up are hidden.
			things.Where(e => e.order > CurrentList.Count).ToList().ForEach(e => e.Deactivate());
			if(Gate_NeedRebuildList){
				ThingItem.ScrollToTop();
				count = things.Count;
				for(int m = 0; m < ItemAmount; m++){
					things[m].SetContent(CurrentList[m]);
					things[m].SetIsSelect(CurrentList[m]);
				}
			}
			else{
				// Refills in place, so a slot keeps showing the entry at its position modulo the
				// slot count: with 10 slots and count 13, entries 3 to 12 go to slots 3 to 9 and
				// then 0 to 2.
				int startAddIndex = count - things.Count;
				int addIndex = startAddIndex;
				int thingsIndex = startAddIndex;
				for(int i = 0; i < ItemAmount; i++){
					if(thingsIndex >= things.Count){
						thingsIndex = thingsIndex % things.Count;
					}
					things[thingsIndex].SetContent(CurrentList[addIndex]);
					things[thingsIndex].SetIsSelect(CurrentList[addIndex]);
					thingsIndex++;
					addIndex++;
				}

			}
			Gate_NeedRebuildList = false;
			Gate_UpdateItem = true;
		}));
	}

	/// <summary>
	/// The level starts at 1 and rises for each up_exp threshold, in order, that the item's exp
	/// minus its rank's base exp reaches, stopping at the first miss. With thresholds
	/// "100,250,500", base 50 and exp 230, 180 passes 100 but not 250, giving level 2 and order 20
	/// + rank.
	/// </summary>
	public void SetPerItemData(int i, int j, object[] objs){
		Role userRole = objs[0] as Role;
		ItemData m_ItemData = new ItemData();
		m_ItemData.Key_id = OwnList[i].Key_id;
		m_ItemData.id = OwnList[i].id;
		m_ItemData.name = ThingsDataList[j].name;
		m_ItemData.clazz = ThingsDataList[j].clazz;
		m_ItemData.src = ThingsDataList[j].icon;
		m_ItemData.rank = ThingsDataList[j].rank;
		m_ItemData.can_up = ThingsDataList[j].up_can == 0 ? false : true;
		string[] up_exps = ThingsDataList[j].up_exp.Split(',');
		m_ItemData.level = 1;
		int whiteExp = OwnList[i].exp - PlayerStaticData.Instance.GetExp(m_ItemData.rank);
		for(int k = 0; k < up_exps.Length; k++){
			if(whiteExp >= int.Parse(up_exps[k])){
				m_ItemData.level++;
			}
			else{
				break;
			}
		}
		m_ItemData.order = m_ItemData.level * 10 + m_ItemData.rank;
		m_ItemData.skill = ThingsDataList[j].value_type;
		m_ItemData.skillvalue = OwnList[i].attribute;
		if(InWhichMode == ItemMode.Change){
			Role myrole = ActiveStore.ASModel<Role>.Repository.Where(e => e.UID == 1).FirstOrDefault();
			m_ItemData.IsSelect = false;
			string s = m_ItemData.name.Split('_')[0];
			// The part of the item name before the first "_" must be the name of a Role property;
			// the item counts as worn when that property's text equals its Key_id.
			m_ItemData.IsSelect = typeof(Role).GetProperty(s).GetValue(myrole, null).ToString() == m_ItemData.Key_id.ToString();
		}
		// In level-up mode items that cannot be upgraded or are currently worn are not added to
		// the list.
		if(InWhichMode == ItemMode.Levelup){
			m_ItemData.IsSelect = false;
			if(SelectedItem.Contains(m_ItemData.Key_id)){
				m_ItemData.IsSelect = true;
			}
			if(!m_ItemData.can_up){
				return;
			}
			for(int k = 0; k < SelfCloth.Count; k++){
				if(m_ItemData.Key_id == SelfCloth[k]){
					return;
				}
			}
		}
		m_CurrentList.Add(m_ItemData);
	}
	
	/// <summary>
	/// Gate_ItemClick is a second gate, controlled by OpenItemGate and CloseItemGate, that blocks
	/// only slot clicks.
	/// </summary>
	public void ClickThingItem(View view){
		if(!Gate_CanTouch){
			return;
		}
		if(!Gate_ItemClick){
			return;
		}
		if(InWhichMode == ItemMode.Change){
			MusicManager.Instance.PlaySound("cloth");
			ChangeCloth(view.name);
		}
		else if(InWhichMode == ItemMode.Levelup){
			MusicManager.Instance.ClickButton();
			LevelUpCloth(view.name);
		}
		if(NewPlayerTeach.Instance.IsInTeach()){
			NewPlayerTeach.Instance.SelectItem();
		}
	}

	/// <summary>
	/// Reads the clicked slot through its field name, sets Key to its key_id and previews its
	/// bonus. Clicking a slot already marked selected sends the model prefix with "_00" and key 0
	/// and clears Key instead of sending the clicked model; the closing SetContent keeps the scroll
	/// window.
	/// </summary>
	public void ChangeCloth(string itemThing){
		string thingid = (GetType().GetField(itemThing).GetValue(this) as ThingItem).ThingID.Value;
		string model = (GetType().GetField(itemThing).GetValue(this) as ThingItem).model;
		bool isSelect = (GetType().GetField(itemThing).GetValue(this) as ThingItem).IsSelect.Value;
		string clazz = (GetType().GetField(itemThing).GetValue(this) as ThingItem).Clazz.Value;
		int haveProperty = (GetType().GetField(itemThing).GetValue(this) as ThingItem).AddAbility_Val;
		string AddType = (GetType().GetField(itemThing).GetValue(this) as ThingItem).AddType;
		Key = (GetType().GetField(itemThing).GetValue(this) as ThingItem).key_id;
		bool Can_Up = (GetType().GetField(itemThing).GetValue(this) as ThingItem).Can_Up;
		if(Can_Up){
			ChangeModeGate.Activate();
		}
		else{
			ChangeModeGate.Deactivate();
		}
		CurrentItemAbility(AddType, haveProperty);
		if(InWhichKind == ItemKind.Cloth){
			if(isSelect){
				Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.HandleRels(model.Split('_')[0]+"_00", 0));
				Key = 0;
				ChangeModeGate.Deactivate();
				DeactiveAddValue();
			}
			else{
				Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.HandleRels(model, Key));
			}
			Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.ChangeParts());
		}
		else if(InWhichKind == ItemKind.Ball){
			if(isSelect){
				Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.ChangeBall("ball_00", 0));
				Key = 0;
				ChangeModeGate.Deactivate();
				DeactiveAddValue();
			}
			else{
				Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.ChangeBall(model, Key));
			}
		}
		SetContent(clazz);
	}

	/// <summary>
	/// Toggles the slot's item in SelectedItem, adding or removing its exp and coin cost: a 40 exp
	/// item adds 40 to Compound_AddExp and 400 to UpdateNeedMoney. An add is refused with FullAnim
	/// when JudgeMax already holds; the check runs before the new item's exp is counted.
	/// </summary>
	public void LevelUpCloth(string itemThing){
		bool isIn = false;
		string clazz = (GetType().GetField(itemThing).GetValue(this) as ThingItem).Clazz.Value;
		int m_key = (GetType().GetField(itemThing).GetValue(this) as ThingItem).key_id;
		for(int i = 0; i < SelectedItem.Count; i++){
			if(SelectedItem[i] == m_key){
				isIn = true;
				SelectedItem.RemoveAt(i);
				int m_exp = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == m_key).FirstOrDefault().exp;
				Compound_AddExp -= m_exp;
				UpdateNeedMoney.Value -= m_exp * ExpToCoin;
				break;
			}
		}
		if(!isIn){
			if(!JudgeMax()){
				int m_exp = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == m_key).FirstOrDefault().exp;
				Compound_AddExp += m_exp;
				UpdateNeedMoney.Value += m_exp * ExpToCoin;
				SelectedItem.Add(m_key);
			}
			else{
				StartCoroutine(FullAnim());
				return;
			}
		}
		if(SelectedItem.Count == 0){
			NoSelectThing.Activate();
			UnMax.Deactivate();
		}
		else{
			NoSelectThing.Deactivate();
			UnMax.Activate();
		}
		GetAndSetWhiteExp();
		SetContent(clazz);
	}

	/// <summary>
	/// True when the Key item's exp plus pending exp minus its rank base reaches the last
	/// threshold: with a last threshold of 500, exp 300, base 50 and 260 pending, 510 counts as
	/// full.
	/// </summary>
	public bool JudgeMax(){
		OwnThingsInfo Cth = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == Key).FirstOrDefault();
		string[] up_exps = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == Cth.id).FirstOrDefault().up_exp.Split(',');
		if(Cth.exp + Compound_AddExp - GetSelfRankExp(Cth) >= int.Parse(up_exps[up_exps.Length - 1])){
			return true;
		}
		return false;
	}

	public int ShootAdd = 0;
	public int StealAdd = 0;
	public int BlockAdd = 0;
	/// <summary>
	/// Each public Role property of the UID 0 record is read as an item name; when it names a known
	/// item, the same property on the UID 1 record is parsed as an owned key id, and that item's
	/// attribute is added to the stat named by value_type.
	/// </summary>
	public void StatisticsAbility(){
		Role HeadItem = ActiveStore.ASModel<Role>.Repository.Where(e => e.UID == 0).FirstOrDefault();
		Role UserItem = ActiveStore.ASModel<Role>.Repository.Where(e => e.UID == 1).FirstOrDefault();
		PropertyInfo[] pinfos = typeof(Role).GetProperties(BindingFlags.Instance|BindingFlags.Public);
		SetInitAbilityValue();
		for(int i = 0; i < pinfos.Length; i++){
			string inf = pinfos[i].GetValue(HeadItem, null) as string;
			ItemInfoPart m_itemInfo = StaticStore<ItemInfo>.Load().Infos.Where(e => e.name == inf).FirstOrDefault();
			if(m_itemInfo != null){
				string aim_value = m_itemInfo.value_type;
				int self_number = int.Parse((pinfos[i].GetValue(UserItem, null) as string));
				OwnThingsInfo self_item = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == self_number).FirstOrDefault();
				if(self_item != null){
					int my_value = self_item.attribute;
					if(aim_value == "shoot"){
						ShootAbility += my_value;
					}
					else if(aim_value == "block"){
						BlockAbility += my_value;
					}
					else if(aim_value == "steal"){
						StealAbility += my_value;
					}
				}
			}
		}
		Shoot_value.Value = ShootAbility;
		Block_value.Value = BlockAbility;
		Steal_value.Value = StealAbility;
		// Full bar width is 0.04 plus a tenth of the curve at (stat - 20) / 50, so a stat of 45
		// samples the curve at 0.5.
		Value2Image_1.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((ShootAbility - 20)/50f) / 10f;
		Value2Image_1.GetComponent<UIStretch>().enabled = true;
		Value2Image_2.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((BlockAbility - 20)/50f) / 10f;
		Value2Image_2.GetComponent<UIStretch>().enabled = true;
		Value2Image_3.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((StealAbility - 20)/50f) / 10f;
		Value2Image_3.GetComponent<UIStretch>().enabled = true;
		SetCurrentAddSlip();
		AddValue_1.GetComponent<UIAnchor>().enabled = true;
		AddValue_2.GetComponent<UIAnchor>().enabled = true;
		AddValue_3.GetComponent<UIAnchor>().enabled = true;
	}
	/// <summary>
	/// Shows the bonus label only for "shoot", "block" or "steal"; a zero value or any other type
	/// leaves all previews cleared.
	/// </summary>
	public void CurrentItemAbility(string type, int value){
		DeactiveAddValue();
		ShootAdd_value.Value = 0;
		BlockAdd_value.Value = 0;
		StealAdd_value.Value = 0;
		add1 = add2 = add3 = 0;
		if(value == 0){
			return;
		}
		switch(type){
		case "shoot":
			AddValue_1.Activate();
			ShootAdd_value.Value = value;
			add1 = value;
			break;
		case "block":
			AddValue_2.Activate();
			BlockAdd_value.Value = value;
			add2 = value;
			break;
		case "steal":
			AddValue_3.Activate();
			StealAdd_value.Value = value;
			add3 = value;
			break;
		}
	}

	/// <summary>
	/// With the previews cleared, SetCurrentAddSlip redraws the lower bars to match the full bars.
	/// </summary>
	public void ClickHandOnValue(){
		add1 = add2 = add3 = 0;
		AddValue_1.Deactivate();
		AddValue_2.Deactivate();
		AddValue_3.Deactivate();
		SetCurrentAddSlip();
	}

	public void DeactiveAddValue(){
		add1 = add2 = add3 = 0;
		AddValue_1.Deactivate();
		AddValue_2.Deactivate();
		AddValue_3.Deactivate();
	}

	/// <summary>
	/// Same formula as the full bars but without the previewed bonus: shoot 45 with add1 10 samples
	/// the curve at (45 - 10 - 20) / 50 = 0.3, so the gap shows the bonus.
	/// </summary>
	public void SetCurrentAddSlip(){
		ValueImage_1.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((ShootAbility - add1 - 20)/50f) / 10f;
		ValueImage_1.GetComponent<UIStretch>().enabled = true;
		ValueImage_2.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((BlockAbility - add2 - 20)/50f) / 10f;
		ValueImage_2.GetComponent<UIStretch>().enabled = true;
		ValueImage_3.GetComponent<UIStretch>().relativeSize.x = 0.04f + PlayerStaticData.Instance.ItemCurve.Evaluate((StealAbility - add3 - 20)/50f) / 10f;
		ValueImage_3.GetComponent<UIStretch>().enabled = true;
	}
	
	public void SetInitAbilityValue(){
		ShootAbility = BlockAbility = StealAbility = 20;
	}
	
	/// <summary>
	/// Switching only happens from wear mode, but the slots and selection are cleared on every
	/// call. The mode and SelfCloth must be set before GoodsClick2, because SetPerItemData filters
	/// on both; the tutorial at step 26 opens on pant, otherwise hair.
	/// </summary>
	public void ChangeCompound(){
		if(!Gate_CanTouch){
			return;
		}

		if(NewPlayerTeach.Instance.IsInTeach()){
			NewPlayerTeach.Instance.UpGrateGate();
		}

		MusicManager.Instance.ClickButton();

		DeativeAllThing();
		Compound_AddExp = 0;
		if(SelectedItem != null){
			SelectedItem.Clear();
		}
		if(InWhichMode == ItemMode.Change){
			InWhichMode = ItemMode.Levelup;
			GetSelfCloth();
			Gate_CanTouch = false;	//animtaion
			AnimationContext.Instance.StartAnim7(LevelUpPanel, OpenGate);
			SetLevelUpPanel();
			GetAndSetYellowExp(1);
			GetAndSetWhiteExp();
			SetIsMAX();
			UpdateNeedMoney.Value = 0;
			ChangeModeGate.Deactivate();
			if(NewPlayerTeach.Instance.IsInTeach() && NewPlayerTeach.Instance.GetStep() == 26){
				GoodsClick2 ("pant");
			}
			else{
				GoodsClick2 ("hair");
			}
			Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.StandShowPoint());
			FocusOnPart.Instance.Focus(Key);
			ClickHandOnValue();
		}
	}

	/// <summary>
	/// Each Role property except UID must hold a numeric string, as int.Parse throws on null or
	/// non-numeric text.
	/// </summary>
	public void GetSelfCloth(){
		if(SelfCloth != null){
			SelfCloth.Clear();
		}
		Role b = ActiveStore.ASModel<Role>.Repository.Where(e => e.UID == 1).FirstOrDefault();
		PropertyInfo[] pinfos = typeof(Role).GetProperties(BindingFlags.Instance|BindingFlags.Public);
		for(int i = 0; i < pinfos.Length; i++){
			if(pinfos[i].Name == "UID"){
				
			}
			else{
				int m_thingid = int.Parse(pinfos[i].GetValue(b, null) as string);
				SelfCloth.Add(m_thingid);
			}
		}
	}

	/// <summary>
	/// Needs at least one pick. The tutorial at step 27 compounds without paying; otherwise it
	/// needs a server connection and a successful coin purchase of UpdateNeedMoney, and a failed
	/// purchase opens the no-money window.
	/// </summary>
	public void Compound(){
		if(!Gate_CanTouch){
			return;
		}
		MusicManager.Instance.ClickButton();
		if(SelectedItem == null || SelectedItem.Count == 0)
			return;

		if (NewPlayerTeach.Instance.IsInTeach () && NewPlayerTeach.Instance.GetStep () == 27) {
			ComCompoundLALALA();
		}
		else if(Skynet.ServiceRef<GameNetService>().GameServerConnected){
			Skynet.From<UIService>().To<GameContextService>(ss => ss.Purchase("coin", (int)UpdateNeedMoney, 
				(state) => {
					if(state) {
						ComCompoundLALALA();
						FlurryLogger.Instance.Gold_Spent("Upgrade", "0");
					} else {
						ViewSwitcher.GetSwitcher("Change").Show("NoMoneyWindow", true, true);
						NoMoneyWindow.Current.NoCoins();
					}
				}));
		}
		else
		{
			SelfUIManager.Instance.ShowNoNet();
		}
	}

	/// <summary>
	/// Adds the exp of each picked item to the Key item and deletes the picks. The level is
	/// recorded before the exp is added, so LevelUp_UpAbility rolls one gain per level crossed.
	/// </summary>
	public void ComCompoundLALALA(){
		int addexp = 0;
		for(int i = 0; i < SelectedItem.Count; i++){
			OwnThingsInfo tempCth = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == SelectedItem[i]).FirstOrDefault();
			if(tempCth != null){
				addexp += tempCth.exp;
				tempCth.Delete();
			}
		}
		OwnThingsInfo ow = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == Key).FirstOrDefault();
		if(ow != null){
			CurrentItemLevel = JudgeLevel(ow);
			ow.exp += addexp;
			ow.Save();
		}
		SelectedItem.Clear();
		UpdateNeedMoney.Value = 0;
		
		UpgrateWindow.Current.SetKey(Key);
		
		LevelUp_UpAbility(ow);
		ViewSwitcher.GetSwitcher("Change").Show("UpgrateWindow", true, true);
		StartCoroutine(DoFlow());
		RefreshItem(CurrentClazz);
		// Touch stays blocked until ExperienceAnim ends and calls OpenGate.
		Gate_CanTouch = false;
		GetAndSetYellowExp(2);
		SetIsMAX();
		
		Compound_AddExp = 0;
		// Resetting is safe here because StartCoroutine ran ExperienceAnim up to its first yield,
		// which already read UpAmount.
		UpAmount = 0;
		Select_expword.Value = (CurrentExp + Compound_AddExp).ToString() + "/" + CurrentLimitExp.ToString();
		StatisticsAbility();
		if(NewPlayerTeach.Instance.IsInTeach()){
			NewPlayerTeach.Instance.UpGrate();
		}
	}

	/// <summary>
	/// up_value "a,b" gives the inclusive range of gain values per level, such as "2,5" giving 2,
	/// 3, 4 and 5. One value is drawn per level gained, and their sum is shown, added to the
	/// attribute and saved.
	/// </summary>
	public void LevelUp_UpAbility(OwnThingsInfo ow){
		int aftLevel = JudgeLevel(ow);
		int Offset = 0;
		string[] numberStr = new string[2];
		List<int> random = new List<int>();
		ItemInfoPart iip = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == ow.id).FirstOrDefault();
		if(iip != null){
			numberStr = iip.up_value.Split(',');
		}
		int start = int.Parse(numberStr[0]);
		int end = int.Parse(numberStr[1]);
		for(int i = start ; i <= end ; i++)
			random.Add(i);

		for(int i = 0; i < aftLevel - CurrentItemLevel; i++){
			int up_ability = random[RandomLevelUp_Ability(random.Count)];
			Debug.Log (int.Parse (numberStr [0]) + "@@@@@@" + int.Parse (numberStr [1]) + "#########You get " + up_ability + " ablility");
			FlurryLogger.Instance.Btn_Upgrade(up_ability.ToString());
			UpAmount++;
			Offset += up_ability;
		}
		UpgrateWindow.Current.SetaddAbility(Offset);
		ow.attribute += Offset;
		ow.Save();
	}

	/// <summary>
	/// Uses the first amount weights of 3, 5, 4, 3 and draws from 1 to their sum. For amount 3 the
	/// sum is 12: 1 to 3 gives 0, 4 to 8 gives 1 and 9 to 12 gives 2, so index 3 is never returned.
	/// </summary>
	public int RandomLevelUp_Ability(int amount){
		int[] a = {3,5,4,3};
		int sum = 0;
		for(int i = 0; i < amount;i++){
			sum+=a[i];
		}
		int b = UnityEngine.Random.Range(1,sum + 1);
		if(b >= 1 && b <= a[0])
			return 0;
		else if(b > a[0] && b <= (a[0] + a[1]))
			return 1;
		else if(b > (a[0] + a[1]) && b <= (a[0] + a[1] + a[2]))
			return 2;
		else
			return 3;
	}

	/// <summary>
	/// Counts every threshold reached without stopping early, which matches SetPerItemData when the
	/// thresholds ascend.
	/// </summary>
	public int JudgeLevel(OwnThingsInfo ow){
		int CurrentItemLevelTemp = 1;
		string[] up_exps = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == ow.id).FirstOrDefault().up_exp.Split(',');
		for(int i = 0; i < up_exps.Length; i++){
			if(ow.exp - GetSelfRankExp(ow) >= int.Parse(up_exps[i])){
				CurrentItemLevelTemp++;
			}
		}
		return CurrentItemLevelTemp;
	}

	/// <summary>
	/// Does nothing when Key matches no owned item or static entry.
	/// </summary>
	public void SetLevelUpPanel(){
		OwnThingsInfo my_thing = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == Key).FirstOrDefault();
		if(my_thing != null){
			ItemInfoPart my_part = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == my_thing.id).FirstOrDefault();
			if(my_part != null){
				SelectPic.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.WhichGen(my_part.name);
				SelectPic2.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.WhichGen(my_part.name);
				Select_item.Value = my_part.icon;
				Select_item2.Value = my_part.icon;
				Select_CurrentValue.Value = my_thing.attribute;
				string[] up_values =my_part.up_value.Split(',');
				Select_RandomValue1.Value = up_values[0];
				Select_RandomValue2.Value = up_values[1];
				Color m_Color = UpgrateWindow.Current.SetColor(my_part.value_type);
				CurrentValue.GetComponent<UIWidget>().color = m_Color;
				CurrentValue.Color = m_Color;
				AddValue.GetComponent<UIWidget>().color = m_Color;
				AddValue.Color = m_Color;
			}
		}
	}
	
	/// <summary>
	/// Mode 1 sets the yellow bar straight from fresh values; mode 2 animates from the values
	/// before the compound and refreshes the panel.
	/// </summary>
	public void GetAndSetYellowExp(int U){
		switch(U){
		case 1:
			GetYellowExp();
			SetYellowExp(true);
			break;
		case 2:
			SetYellowExp(false);
			SetLevelUpPanel();
			break;
		}
	}
	
	/// <summary>
	/// With thresholds "100,250,500" and 180 exp above the rank base, the band is 250 - 100 = 150
	/// and progress is 150 - (250 - 180) = 80. At or past 500, progress equals the last band,
	/// showing it full; with no Key item both stay 0.
	/// </summary>
	public void GetYellowExp(){
		OwnThingsInfo ow = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == Key).FirstOrDefault();
		CurrentLimitExp = CurrentExp = 0;
		if(ow != null){
			int aim_exp = ow.exp - GetSelfRankExp(ow);
			ItemInfoPart iip = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == ow.id).FirstOrDefault();
			string[] up_exps = iip.up_exp.Split(',');
			for(int i = 0; i < up_exps.Length; i++){
				int aim_limit = int.Parse(up_exps[i]);
				if(i == 0){
					CurrentLimitExp = aim_limit;
				}
				else{
					CurrentLimitExp = aim_limit - int.Parse(up_exps[i - 1]);
				}
				if(aim_exp < aim_limit){
					CurrentExp = CurrentLimitExp - (aim_limit - aim_exp);
					break;
				}
				else if(aim_exp >= aim_limit && i == up_exps.Length - 1){
					CurrentExp = CurrentLimitExp;
				}
			}
		}
	}
	
	public void SetYellowExp(bool Dir){
		if(Dir){
			float thisValue = 0f;
			thisValue = CurrentExp*1.0f/(CurrentLimitExp*1.0f);
			if(thisValue > 1)
				thisValue = 1;
			Select_exp.GetComponent<UIStretch>().relativeSize.x = thisValue;
			Select_exp.GetComponent<UIStretch>().enabled = true;
		}
		else{
			// initValue is taken before GetYellowExp overwrites the fields; a target of 1 or more
			// becomes 0 so the animation ends on an empty bar.
			float initValue = CurrentExp*1.0f/(CurrentLimitExp * 1.0f);
			if(initValue > 1f)
				initValue = 1f;
			GetYellowExp();
			float targetValue = CurrentExp*1.0f/(CurrentLimitExp * 1.0f);
			if(targetValue >= 1f)
				targetValue = 0f;
			StartCoroutine(ExperienceAnim(initValue, targetValue));
		}
		
	}
	
	/// <summary>
	/// Length counts bar widths to travel: from 0.6 with two levels gained to 0.3 it is 0.4 + 1 +
	/// 0.3 = 1.7, drawn modulo 1 over about one second. The white bar is zeroed on the first wrap,
	/// and the bar ends full when JudgeMax holds.
	/// </summary>
	public IEnumerator ExperienceAnim(float init, float target){
		float t = 0f;
		bool IsZero = false;
		float length;
		if(UpAmount == 0)
			length = target - init;
		else
			length = 1 - init + (UpAmount - 1) + target;
		Select_exp.SetRunOnlyOnce(false);
		while(t <= 1f){
			float temp = init + length * t;
			if(temp >= 1f){
				temp %= 1;
				if(!IsZero){
					Select_addexp.GetComponent<UIStretch>().relativeSize.x = 0;
					Select_addexp.GetComponent<UIStretch>().enabled = true;
					IsZero = true;
				}
			}
			Select_exp.GetComponent<UIStretch>().relativeSize.x = temp;
			t += Time.deltaTime;
			yield return null;
		}
		Select_addexp.GetComponent<UIStretch>().relativeSize.x = 0;
		Select_addexp.GetComponent<UIStretch>().enabled = true;
		if(JudgeMax()){
			Select_exp.GetComponent<UIStretch>().relativeSize.x = 1;
		}
		else{
			Select_exp.GetComponent<UIStretch>().relativeSize.x = target;
		}
		Select_exp.SetRunOnlyOnce(true);
		OpenGate();
	}
	
	/// <summary>
	/// White bar is yellow progress plus pending exp over the band, capped at 1: 80/150 with 60
	/// pending gives 0.53 + 0.4 = 0.93.
	/// </summary>
	public void GetAndSetWhiteExp(){
		Select_expword.Value = (CurrentExp + Compound_AddExp).ToString() + "/" + CurrentLimitExp.ToString();
		float aim1Value = 0f;
		float aim2Value = 0f;
		aim1Value = CurrentExp*1.0f/(CurrentLimitExp*1.0f);
		if(aim1Value > 1)
			aim1Value = 1;
		aim2Value = aim1Value + Compound_AddExp*1.0f/(CurrentLimitExp*1.0f);
		if(aim2Value > 1)
			aim2Value = 1;
		Select_addexp.GetComponent<UIStretch>().relativeSize.x = aim2Value;
		Select_addexp.GetComponent<UIStretch>().enabled = true;
	}
	
	/// <summary>
	/// Checks only saved exp, not pending picks; below the last threshold it shows the no-selection
	/// hint and hides both Max and UnMax.
	/// </summary>
	public void SetIsMAX(){
		OwnThingsInfo H = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == Key).FirstOrDefault();
		string[] up_exps = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == H.id).FirstOrDefault().up_exp.Split(',');
		int limit = H.exp - GetSelfRankExp(H);
		int excel = int.Parse(up_exps[up_exps.Length - 1]);
		if(limit >= excel){
			Max.Activate();
			UnMax.Deactivate();
			NoSelectThing.Deactivate();
		}
		else{
			Max.Deactivate();
			UnMax.Deactivate();
			NoSelectThing.Activate();
		}
	}
	
	/// <summary>
	/// Only acts in level-up mode, reloading the wear-mode category and clearing Key and the picks.
	/// </summary>
	public void Back(){
		if(!Gate_CanTouch){
			return;
		}
		if(InWhichMode == ItemMode.Levelup){
			AnimationContext.Instance.StartAnim8(LevelUpPanel);
			Key = 0;
			GoodsClick2(InChangeModeClazz);
			Gate_UpdateItem = false;
			InWhichMode = ItemMode.Change;
			SelectedItem.Clear();
			ChangeModeGate.Deactivate();
			FocusOnPart.Instance.Focus(-1);
		}
	} 
	
	/// <summary>
	/// Also parks the level-up panel off screen at an x offset of -1.1.
	/// </summary>
	public void DeativeAllThing(){
		getThingItems();
		for(int i = 0; i < things.Count; i++){
			things[i].Deactivate();
		}
		LevelUpPanel.GetComponent<UIAnchor>().relativeOffset.x = -1.1f;
		LevelUpPanel.enabled = true;
		AddValue_1.Deactivate();
		AddValue_2.Deactivate();
		AddValue_3.Deactivate();
	}

	/// <summary>
	/// Spin sends the pointer's horizontal move since the last call: from 300 to 280 it sends 20.
	/// </summary>
	public void SetFirst(){
		PositionOne = PositionTwo = Input.mousePosition.x;
	}
	public void Spin(){
		PositionOne = PositionTwo;
		PositionTwo = Input.mousePosition.x;
		Skynet.From<UIService>().To<PlayerService>("MainPlayer", s => s.Spin(PositionOne - PositionTwo));
	}

	/// <summary>
	/// Sweeps the flow image's x offset from -1 to 1 over about one second.
	/// </summary>
	public IEnumerator DoFlow(){
		float t = 0f;
		Flow.SetRunOnlyOnce(false);
		Flow.GetComponent<UIAnchor>().relativeOffset.x = -1f;
		while(t < 1f){
			Flow.GetComponent<UIAnchor>().relativeOffset.x = t * 2f - 1;
			t +=  Time.deltaTime;
			yield return null;
		}
		Flow.SetRunOnlyOnce(true);
	}

	/// <summary>
	/// Skips starting while a run is active. Steps t by 0.016 per frame, so the label rises from
	/// 0.15 to 0.25 and fades over about 63 frames whatever the frame rate.
	/// </summary>
	public IEnumerator FullAnim(){
		if(Gate_FullAnim){
			yield break;
		}
		Gate_FullAnim = true;
		float t = 0f;
		FullLabel.SetRunOnlyOnce(false);
		FullLabel.GetComponent<UIWidget>().alpha = 1f;
		while(t < 1f){
			FullLabel.GetComponent<UIAnchor>().relativeOffset.y = 0.1f * t + 0.15f;
			FullLabel.GetComponent<UIWidget>().alpha = 1f - t;
			t += 0.016f;
			yield return null;
		}
		FullLabel.GetComponent<UIWidget>().alpha = 0f;
		FullLabel.GetComponent<UIAnchor>().relativeOffset.y = 0.15f;
		FullLabel.SetRunOnlyOnce(true);
		Gate_FullAnim = false;
	}

	/// <summary>
	/// Shows only the background named name + "Background", so "coat" shows coatBackground; an
	/// unknown name hides them all.
	/// </summary>
	public void SetThreeModuleBg(string name){
		getBackgrounds();
		for(int i = 0; i < Backgrounds.Count; i++){
			Image uii = Backgrounds[i].GetValue(this) as Image;
			if(Backgrounds[i].Name.Equals(name+"Background")){
				uii.Activate();
			}
			else{
				uii.Deactivate();
			}
		}
		
	}

	public IEnumerator SetRed(){
		yield return new WaitForSeconds(0.05f);
		SetRedPoint();
	}

	/// <summary>
	/// Leaves the points unchanged when there is no GameData record with UID 0.
	/// </summary>
	public void SetRedPoint(){
		GameData Current = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();
		if(Current == null)
			return;
		HairRedPoint.GetComponent<UISprite>().enabled = Current.Newhair;
		CoatRedPoint.GetComponent<UISprite>().enabled = Current.Newcoat;
		PantRedPoint.GetComponent<UISprite>().enabled = Current.Newpant;
		ShoeRedPoint.GetComponent<UISprite>().enabled = Current.Newshoe;
		HeadgearRedPoint.GetComponent<UISprite>().enabled = Current.Newheadgear;
		ProtectRedPoint.GetComponent<UISprite>().enabled = Current.Newprotect;
		BallRedPoint.GetComponent<UISprite>().enabled = Current.Newball;
	}
	
	/// <summary>
	/// Expects a SelfAbilityInfo record with UID 0; First throws when there is none.
	/// </summary>
	public void SaveSelfAbility(){
		SelfAbilityInfo Pinfo = ActiveStore.ASModel<SelfAbilityInfo>.Repository.Where(e => e.UID == 0).First();
		Pinfo.shoot = ShootAbility;
		Pinfo.block = BlockAbility;
		Pinfo.steal = StealAbility;
		Pinfo.Save();
	}

	/// <summary>
	/// Owned items store these numbers as their clazz; an unknown name gives 0.
	/// </summary>
	public int GetClazz(string clazz){
		int temp = 0;
		switch(clazz){
		case "hair":
			temp = 1;
			break;
		case "coat":
			temp = 2;
			break;
		case "pant":
			temp = 3;
			break;
		case "shoe":
			temp = 4;
			break;
		case "headgear":
			temp = 5;
			break;
		case "protect":
			temp = 6;
			break;
		case "ball":
			temp = 7;
			break;
		case "head":
			temp = 8;
			break;
		}
		return temp;
	}

	public string SetRankBg(int rank){
		switch(rank){
		case 0:
			return "itemframe";
		case 1:
			return "itemframe01";
		case 2:
			return "itemframe02";
		case 3:
			return "itemframe03";
		case 4:
			return "itemframe04";
		}
		return "itemframe";
	}

	/// <summary>
	/// Base exp of the item's rank, subtracted from its owned exp before comparing with up_exp
	/// thresholds.
	/// </summary>
	public int GetSelfRankExp(OwnThingsInfo ow){
		ItemInfoPart iip = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == ow.id).FirstOrDefault();
		return PlayerStaticData.Instance.GetExp(iip.rank);
	}

	public void OpenGate(){
		Gate_CanTouch = true;
	}

	private bool Gate_ItemClick = true;
	public void OpenItemGate(){
		Gate_ItemClick = true;
	}

	public void CloseItemGate(){
		Gate_ItemClick = false;
	}
}
