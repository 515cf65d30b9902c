/*
 * Runs a shop view whose four pages sit stacked in one clipped, scrolling panel. On enable it
 * collects the pages once and records the panel's starting clip offset and position. It then reads
 * the offer table and player data to pick which limited-time offers to show, and sizes the sale
 * page to fit them. The Gold, Diamond and Limit entry points scroll the panel to a page by
 * tweening its position and clip offset together. Flags in the class keep one scroll from starting
 * over another, reopen the anchors for a short window after layout, and pulse every page's lights
 * every two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UReact;

public class Shop : View {
	//最多只能四列商品 直接拉下去就行
	/// <summary>
	/// 储存四页商店的列表
	/// </summary>
	public List<View> Market = new List<View>();
	//橘色 保存Anchor 扩充Market容器的
	public List<UIAnchor> UList = new List<UIAnchor>();
	/// <summary>
	/// 后三页滚动到位置的偏移量
	/// </summary>
	public float Offset;
	/// <summary>
	/// 第二列的偏移量
	/// </summary>
	public float Offset2;
	/// <summary>
	/// 是否正在进行滚动
	/// </summary>
	private bool playing = false;
	/// <summary>
	/// Set in both Initialize and OnViewEnabled, so other code can reach the active shop through
	/// this static field.
	/// </summary>
	public static Shop Current;
	public UReact.ViewAction Click;
	float WaitTime = 0.4f;
	private bool Have_Init;
	public BuyPack First_ShopPage;
	public OnSale Second_ShopPage;
	public PruchaseGold Third_ShopPage;
	public PruchaseCash Forth_ShopPage;
	/// <summary>
	/// The number of sale slots. EnterShop recomputes it, and it is passed to BuildLayout and to
	/// every StartMove.
	/// </summary>
	int SaleNum = 2;
	/// <summary>
	/// Set by GoldPos, DimondPos and LimitPos and cleared when Anim finishes, so a second request
	/// is ignored while a scroll is running.
	/// </summary>
	bool Gate_InMoving = false;
	bool Gate_CrazyRefresh = false;
	Vector2 Init_Offset;
	Vector3 Init_Location;
	public List ShopList;
	bool inThisPage = false;
	float BTime;
	public override void Initialize()
	{
		base.Initialize();
		Current=this;
	}
	public override void OnViewEnabled()
	{
		base.OnViewEnabled();
		Current=this;
		Init();
		EnterShop(true);
		inThisPage=true;
		BTime=0;
	}
	public override void OnViewDisabled()
	{
		base.OnViewDisabled();
		// Puts the panel back at its recorded start, because Anim computes its end values from
		// Init_Offset and Init_Location and assumes the next enable begins from there.
		ShopList.GetComponent<UIPanel>().clipOffset=Init_Offset;
		ShopList.transform.localPosition=Init_Location;
		inThisPage=false;
	}
	/// <summary>
	/// 在onViewEnable中调用
	/// </summary>
	public void Init()
	{
		// Offsets and start values are captured only once, from the layout before any scroll has
		// moved the panel.
		if(Have_Init){return;}
		AddAllPage();
		SetInit();
		Have_Init=true;
	}
	
	/// <summary>
	/// 在Init调用 在onViewEnable中调用
	/// </summary>
	public void AddAllPage()
	{	
		if(Market.Count!=4)
		{
			Market.Clear();
			//因为Gui编辑器编辑不动次数
			Market.Add((View)First_ShopPage);
			Market.Add((View)Second_ShopPage);
			Market.Add((View)Third_ShopPage);
			Market.Add((View)Forth_ShopPage);
		}
		if(UList.Count!=4)
		{
			UList.Clear();
			// Starts at 1, so the first page gets no anchor and UList holds the anchors of pages 1
			// to 3.
			for(int i=1;i<Market.Count;i++)
			{
				UList.Add(Market[i].GetComponent<UIAnchor>());
			}
		}
	}
	/// <summary>
	/// 在Shopxx中调用
	/// </summary>
	/// <param name='num'>
	/// 几个优惠商店要显示
	/// </param>
	public void BuildLayout(int num)
	{
		OnSale.Current.HowMany(num);
		for(int i=0;i<Market.Count;i++)
		{
			if(i==1)
			{
				UIStretch Sc=Market[i].GetComponent<UIStretch>();
				// Shrinks the sale page by 0.3 for each slot below three. num=3 gives 1.0, num=1
				// gives 1-2*0.3=0.4, and num=0 gives 0.1.
				Sc.relativeSize.y=1f-(3-num)*(0.3f);
				Sc.enabled=true;
			}
		}
	}
	public void SetInit()//第一列与第二列的偏移量
	{
		// The vertical gap between pages 0 and 1. Anim multiplies it by the target index.
		Offset=Market[0].gameObject.transform.localPosition.y-Market[1].gameObject.transform.localPosition.y;
		Init_Offset=ShopList.GetComponent<UIPanel>().clipOffset;
		Init_Location=ShopList.transform.localPosition;
	}
	public void GetOffset(int num)
	{
		Offset2=Market[1].gameObject.transform.localPosition.y-Market[2].gameObject.transform.localPosition.y;//负数
	}

	public void StartMove(int index,int num)
	{
		GetOffset(num);
		StartCoroutine(Anim(index));
	}
	/// <summary>
	/// 收到Pos后开始执行
	/// </summary>
	/// <returns>
	/// The anim.
	/// </returns>
	/// <param name='ex'>
	/// 0=>OnSale 1=>Pruchase 2=>PurchaseD
	/// </param>
	IEnumerator Anim(int ex)
	{
		if(playing){yield break;}
		//wait the begin opening of UnityEmbedActivity
		if(!Have_Init) {yield return new WaitForSeconds(WaitTime);}
		//Now is begin!
		float m_Offset=Offset*ex+Offset2;
		playing=true;
		//拖动
		float t=0;
		var UI_Panel=ShopList.GetComponent<UIPanel>();
		//计算相减值
		Vector2 EndOffset=Init_Offset; EndOffset.y=Init_Offset.y-m_Offset;
		Vector2 BeginOffset=ShopList.GetComponent<UIPanel>().clipOffset;
		Vector2 cof=EndOffset-BeginOffset;
		//计算位移
		Vector3 EndPosition=Init_Location; EndPosition.y=Init_Location.y+m_Offset;
		Vector3 BeginPositon=ShopList.transform.localPosition;
		Vector3 loc=EndPosition-BeginPositon;
		while(t<=1)
		{
			ShopList.transform.localPosition=BeginPositon+loc*t;
			ShopList.GetComponent<UIPanel>().clipOffset=BeginOffset+cof*t;
			// t grows by 1.2 per second, so the linear tween takes about 0.83 s.
			t+=Time.deltaTime*1.2f;
			yield return null;
		}
		playing=false;
		Gate_InMoving=false;
	}
	//进入商店
	public void EnterShop(bool goShop=true)
	{
		//Check Gate
		var gameData=ActiveStore.ASModel<GameData>.Repository.Where(e=>e.UID==0).First();
		var Offers=StaticStore<Offer>.Load().Infos.ToList();
		//计算显示个数
		List<int> TID=new List<int>();
		//show It or not Now!
		//为了判断是否要显示哪个商品
		if(!gameData.FirstConnectNet||!UnityConnectJava.HaveGetServerTime)
		{
			// Without a first network connection or server time, one slot is counted and TID stays
			// empty.
			SaleNum=1;
		}
		else{
		SaleNum=0;
		// Each offer is shown when its time is -1, when it has no stored show time, or when the
		// hours elapsed are at most time or at least update. With time=24 and update=72, 30 h
		// hides it and 80 h shows it.
		if(Offers.Where(e=>e.id=="offer1").First().time==-1)//不进行解锁时
		{
			SaleNum++;
			TID.Add(0);
		}
		else if(gameData.FirstLimitShowTime==default(System.DateTime)){//第一次打开的话 可以点击购买 让商店滚到001的位置
			SaleNum++;
			TID.Add(0);
		}
		else
		{
			System.TimeSpan Divi=UnityConnectJava.Instance.GetServerTime()-gameData.FirstLimitShowTime;
			double TotalHour=Divi.TotalHours;//距离现在有多少小时
			if(TotalHour<=Offers.Where(e=>e.id=="offer1").First().time || TotalHour>=Offers.Where(e=>e.id=="offer1").First().update){
				SaleNum++;
				TID.Add(0);
			}
		}
			if(Offers.Where(e=>e.id=="offer2").First().time==-1)//等於-1 开+1 不等于 时间inside就+1
			{
				SaleNum++;
				TID.Add(1);
			}
			else if(gameData.SecondLimitShowTime==default(System.DateTime))
			{//如果还没有时间数据 就显示 因为这就是第一次打开商店
				SaleNum++;
				TID.Add(1);
			}
			else
			{
				System.TimeSpan Divi=UnityConnectJava.Instance.GetServerTime()-gameData.SecondLimitShowTime;//获取差值时间
				double TotalHour=Divi.TotalHours;//距离现在有多少小时
				if(TotalHour<=Offers.Where(e=>e.id=="offer2").First().time || TotalHour>=Offers.Where(e=>e.id=="offer2").First().update)
				{
					SaleNum++;
					TID.Add(1);
				}	
			}
			if(Offers.Where(e=>e.id=="offer3").First().time==-1)//等於-1 开+1 不等于 时间inside就+1
			{
				SaleNum++;
				TID.Add(2);
			}
			else if(gameData.ThirdLimitShowTime==default(System.DateTime))
			{//如果还没有时间数据 就显示 因为这就是第一次打开商店
				SaleNum++;
				TID.Add(2);
			}
			else
			{
				System.TimeSpan Divi=UnityConnectJava.Instance.GetServerTime()-gameData.ThirdLimitShowTime;//获取差值时间
				double TotalHour=Divi.TotalHours;//距离现在有多少小时
				if(TotalHour<=Offers.Where(e=>e.id=="offer3").First().time || TotalHour>=Offers.Where(e=>e.id=="offer3").First().update)
				{
					SaleNum++;
					TID.Add(2);
				}	
			}
			
		}
		// TID lists the offer indices 0 to 2 that passed the checks, in that order.
		OnSale.Current.SetShowList(TID);
		//以下两种情况的判断不能用在第一次能否过渡的情况
		if(goShop)
		{
			StartCoroutine(Shopxx());
		}
		else{ 
			OnSale.Current.SaleN=SaleNum;//直接增加N数量就ok
		}//SaleNum没有取值的话不能使用这个函数，因为它直接使用BuildLayout了
	}
	public IEnumerator Shopxx()
	{
		//Set New Launch 进入界面对其进行编辑
		BuildLayout(SaleNum);//之前出现错误的问题 UIPanelRefresh里 但是当板块没有被激活的时候 Stretch不执行更新逻辑
		// Opens a WaitTime window in which LateUpdate keeps re-enabling the page anchors after the
		// stretch changes.
		Gate_CrazyRefresh=true;
		yield return new WaitForSeconds(WaitTime);
		Gate_CrazyRefresh=false;
	}
	//OuterInterface
	public void GoldPos(bool wait)
	{
		if(Gate_InMoving){return;}//正在移动则返回
		Gate_InMoving=true;
		StartCoroutine(WaitGoGold(wait));
	}
	public IEnumerator WaitGoGold(bool wait)
	{
		if(!wait)
		{
			// Index 1 scrolls by Offset+Offset2.
			StartMove(1,SaleNum);
		}
		else
		{
			yield return new WaitForSeconds(WaitTime);
			StartMove(1,SaleNum);
		}
	}
	public void DimondPos(bool wait)
	{
		if(Gate_InMoving){return;}//正在移动则返回
		Gate_InMoving=true;
		StartCoroutine(WailtGoDiamond(wait));
		
	}
	public IEnumerator WailtGoDiamond(bool wait)
	{
		if(!wait)
		{
			// Index 2 scrolls by 2*Offset+Offset2.
			StartMove(2,SaleNum);
		}
		else
		{
			yield return new WaitForSeconds(WaitTime);
			StartMove(2,SaleNum);
		}
		yield return null;
	}
	//问号Button
	public void LimitPos(bool wait)
	{
		if(Gate_InMoving){return;}//正在移动则返回
		Gate_InMoving=true;
		StartCoroutine(WailtGoLimit(wait));
		
	}
	public IEnumerator WailtGoLimit(bool wait)
	{
		if(!wait)
		{
			// Index 0 scrolls by Offset2 alone.
			StartMove(0,SaleNum);
		}
		else
		{
			yield return new WaitForSeconds(WaitTime);
			StartMove(0,SaleNum);
		}
		yield return null;
	}
	public override void LateUpdate()
	{
		base.LateUpdate();
		if(Gate_CrazyRefresh){//刷新UIPanel添加元素时
			for (int i=0;i<UList.Count;i++)	
			{
				UList[i].enabled=true;//一定要在最后
			}
		}//只打开针对限购店的刷新
		if(inThisPage){//每两秒进行刷新
			BTime+=Time.deltaTime;
			// BTime counts frame time, and once it passes 2 s the four pages pulse their lights
			// and the timer resets.
			if(BTime>2){
				OnSale.Current.FlowLight();
				PruchaseGold.Current.FlowLight();
				PruchaseCash.Current.FlowLight();
				BuyPack.Current.FlowLight();
				BTime=0;
			}
		
		}
	}
}
