/*
 * A recycling scroll list on NGUI's UIPanel and UIScrollView: a fixed set of child items is moved
 * across the list as the panel clips past them, so they can stand in for ItemAmount entries. Start
 * hooks OnMove to the panel's clip moves, and each move calls WrapContent, which checks every
 * child's distance from the panel centre and calls a direction-specific Deal method to jump far
 * children to the other end, updating Count and reporting through UpIt. Init records start
 * positions for ScrollToTop, GetListData measures spacing and size from the first two children,
 * and SortBasedOnScrollMovement orders the children that the Deal methods index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;
namespace UReact
{
    [InternalView]
    [AddComponent(typeof(UIPanel))]
    [RemoveComponent(typeof(UIWidget))]
    [AddComponent(typeof(UIScrollView))]
    public class EndlessList : View
    {
        public UIPanel uiPanel;
        public UIScrollView uiScrollView;
        public UIScrollView.Movement Movement;
        /// <summary>
        /// Called after an item moves, with its transform, an index and a direction tag (GoUp,
        /// GoDown, GoLeft, GoRight), so its content can be rebound; vertical moves pass the
        /// mChildren index, horizontal ones the loop counter.
        /// </summary>
        public UpdateItem UpIt;
        public Vector2 soft;
        public float ItemSize;
        public List<GameObject> ChildrenGo;
        public bool mHorizontal;
        public bool cullContent;
        public int ItemAmount;//总的Item数量
        /// <summary>
        /// Starts at ChildrenGo.Count after ScrollToTop; UpDeal raises it and DownDeal lowers it,
        /// keeping it between the child count and ItemAmount.
        /// </summary>
        public int Count;//还在滚动条中的Item数量
        /// <summary>
        /// ItemDis is the world spacing of the first two items and sets the wrap span; LocalDis is
        /// their local spacing, used as the ScrollTo step.
        /// </summary>
        public float ItemDis;
        public float LocalDis;
        public Vector3 InitLocalPosition;
        public Vector2 InitOffset;
        /// <summary>
        /// Set by OnMove and cleared at the end of each Update, so Update can tell whether the
        /// panel clipped this frame.
        /// </summary>
        public bool IsMove;
        /// <summary>
        /// Children sorted by position; the Deal methods index it cyclically, so it is expected to
        /// match ChildrenGo in size and order.
        /// </summary>
        BetterList<Transform> mChildren = new BetterList<Transform>();
        public List<Vector3> ChildInitLocalPos = new List<Vector3>();//子物体最初始的Local位置信息
        public bool IsWrapContent = true;
        public EndlessList()
        {

        }
        public override void Initialize()
        {
            base.Initialize();

            uiPanel = gameObject.GetComponent<UIPanel>();
            uiScrollView = gameObject.GetComponent<UIScrollView>();
            // Vertical is forced here; UpdateLayout later pushes Movement onto the scroll view.
            Movement =UIScrollView.Movement.Vertical;

            uiPanel.clipSoftness = soft;
            SortBasedOnScrollMovement();
            WrapContent();
        }
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            uiPanel.clipping = UIDrawCall.Clipping.SoftClip;
            UIPanel parentPanel = transform.parent != null ? NGUITools.FindInParents<UIPanel>(transform.parent.gameObject) : null;
            // One depth above the nearest parent panel, so the list draws over it.
            if (parentPanel != null) uiPanel.depth = parentPanel.depth + 1;
            uiScrollView.movement = Movement;
            uiScrollView.iOSDragEmulation = false;
            uiScrollView.disableDragIfFits = true;
        }
        public override void UpdateEnable()
        {
            base.UpdateEnable();
            if (Enabled)
            {
                uiPanel.clipOffset = new Vector2(0, 0);
            }
        }
		public void Init ()
		{
			InitLocalPosition = transform.localPosition;
			uiPanel = gameObject.GetComponent<UIPanel> ();
			InitOffset = uiPanel.clipOffset;
			ChildInitLocalPos.Clear ();
			// Children given beforehand are kept; only when none are set are the first-level
			// children collected, and their positions are recorded in the same order for
			// ScrollToTop.
			if (ChildrenGo == null)
			{
				ChildrenGo = gameObject.GetAllFirstLevelChilds ();
			}
			for (int i = 0; i < ChildrenGo.Count; i++) 
			{
				ChildInitLocalPos.Add(ChildrenGo[i].transform.localPosition);
			}
		}
        public void GetListData()
        {
            if (!CacheScrollView()) return;
            ChildrenGo = gameObject.GetAllFirstLevelChilds();
            // With fewer than three children the measurements stay as they were. Example: the
            // first two children at world y 0 and -120 give ItemDis 120.
            if (ChildrenGo.Count < 3) return;
            uiScrollView = gameObject.GetComponent<UIScrollView>();
            uiPanel = gameObject.GetComponent<UIPanel>();
            Count = ChildrenGo.Count;
            if (mHorizontal)
            {
                // Item size comes from the first child's UIStretch, which it must have.
                ItemSize = ChildrenGo[0].GetComponent<UIStretch>().relativeSize.x;
                ItemDis = ChildrenGo[0].transform.position.x - ChildrenGo[1].transform.position.x;
            }
            else
            {
                ItemSize = ChildrenGo[0].GetComponent<UIStretch>().relativeSize.y;
                ItemDis = ChildrenGo[0].transform.position.y - ChildrenGo[1].transform.position.y;
                LocalDis = ChildrenGo[0].transform.localPosition.y - ChildrenGo[1].transform.localPosition.y;
            }
        }
        protected bool CacheScrollView()
        {
            if (uiScrollView == null) return false;

            if (uiScrollView.movement == UIScrollView.Movement.Horizontal)
                mHorizontal = true;
            else if (uiScrollView.movement == UIScrollView.Movement.Vertical)
                mHorizontal = false;
            else return false;
            return true;
        }
        void Update()
        {
            // With wrapping switched off, the list waits for a frame without clip movement, then
            // resets to the top and turns wrapping back on.
            if (!IsWrapContent && !IsMove)
            {
                ScrollToTop();
                IsWrapContent = true;
            }
            IsMove = false;
        }
        protected virtual void OnMove(UIPanel panel)
        {
            IsMove = true;
            if (IsWrapContent)
            {
                WrapContent();
            }
            else
            {
                ScrollToTop();
            }
        }
        protected override void Start()
        {
            base.Start();
            uiScrollView = gameObject.GetComponent<UIScrollView>();
            if (CacheScrollView())
            {
                uiPanel.onClipMove = OnMove;
                uiScrollView.restrictWithinPanel = true;
            }
        }
        public void SortBasedOnScrollMovement()
        {
            if (!CacheScrollView()) return;
            //搜集并重定位所有的孩子
            mChildren.Clear();
            for (int i = 0; i < transform.childCount; ++i)
                mChildren.Add(transform.GetChild(i));

            if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
            else mChildren.Sort(UIGrid.SortVertical);
        }
        public void WrapContent()
        {
            // Half the span of all children: with ItemDis 120 and 6 children, Mwidth is 360, so a
            // child more than 360 from the panel centre gets recycled.
            var Mwidth = ItemDis * mChildren.size * 0.5f;

            Vector3[] corners = uiPanel.worldCorners;
            Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

            if (mHorizontal)
            {
                float extents = ItemSize;
                float min = corners[0].x - extents;
                float max = corners[2].x + extents;

                for (int i = 0; i < mChildren.size; ++i)
                {
                    Transform t = mChildren[i];
                    float distance = t.position.x - center.x;
                    //左右滚顺序不一样，一侧为大于状态更新另一侧小于状态为更新，正好相反
                    if (distance < -Mwidth && Count > ChildrenGo.Count)
                    {
                        RightDeal(center, Mwidth);
                    }
                    else if (distance > Mwidth && Count < ItemAmount)
                    {
                        LeftDeal(center, Mwidth);
                    }

                    if (cullContent)
                    {
                        distance += uiPanel.clipOffset.x - transform.position.x;
                        // Culling never changes a pressed child, so a drag that started on it
                        // isn't cut off.
                        if (!UICamera.IsPressed(t.gameObject))
                            NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
                    }
                }
            }
            else
            {
                float extents = ItemSize;
                float min = corners[0].y - extents;
                float max = corners[2].y + extents;
                for (int i = 0; i < ChildrenGo.Count; ++i)
                {
                    Transform t = mChildren[i];
                    float distance = t.position.y - center.y;

                    // A child too far below is lifted by DownDeal unless Count already equals the
                    // child count; one too far above is dropped by UpDeal until Count reaches
                    // ItemAmount.
                    if (distance < -Mwidth && Count > ChildrenGo.Count)
                    {
                        DownDeal(center, Mwidth);
                    }
                    else if (distance > Mwidth && Count < ItemAmount)
                    {
                        UpDeal(center, Mwidth);
                    }

                    if (cullContent)
                    {
                        distance += uiPanel.clipOffset.y - transform.position.y;
                        if (!UICamera.IsPressed(t.gameObject))
                            NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
                    }
                }
            }
        }
        //向下移动时处理的逻辑
        public void DownDeal(Vector3 center, float extents)
        {
            var IIndex = 0;//ItemsIndex
            // Starts at the child holding the last shown item and walks backward cyclically: with
            // 6 children and Count 8, Pos goes 1, 0, 5, 4, 3, 2. Each child still beyond the span
            // is lifted by the full span (twice extents) and Count drops by one.
            var Pos = Count % ChildrenGo.Count - 1;
            while (IIndex < ChildrenGo.Count)
            {
                if (Pos < 0) Pos += ChildrenGo.Count;
                Transform t = mChildren[Pos];
                float distance = t.position.y - center.y;
                if (distance < -extents && Count > ChildrenGo.Count)
                {
                    t.position += new Vector3(0, extents * 2, 0);
                    distance = t.position.y - center.y;
                    Count--;
                    if (UpIt != null)
                    {
                        UpIt(t, Pos, "GoDown");
                    }
                }
                IIndex++;
                Pos--;
            }
        }

        //向上移动时处理的逻辑
        public void UpDeal(Vector3 center, float extents)
        {
            var IIndex = 0;//ItemsIndex
            // Starts at the child after the last shown item and walks forward cyclically: with 6
            // children and Count 8, Pos goes 2, 3, 4, 5, 0, 1. Each child above the span drops by
            // the full span and Count rises.
            var Pos = Count;
            while (IIndex < ChildrenGo.Count)
            {
                if (Pos >= ChildrenGo.Count) Pos = Pos % ChildrenGo.Count;
                Transform t = mChildren[Pos];
                float distance = t.position.y - center.y;
                if (distance > extents && Count < ItemAmount)
                {
                    t.position -= new Vector3(0, extents * 2, 0);
                    distance = t.position.y - center.y;
                    Count++;
                    if (UpIt != null)
                    {
                        UpIt(t, Pos, "GoUp");
                    }
                }
                IIndex++;
                Pos++;
            }
        }
        //向左滑动时处理的逻辑
        public void LeftDeal(Vector3 center, float extents)
        {
            var IIndex = 0;//ItemsIndex
            var Pos = Count;
            while (IIndex < ChildrenGo.Count)
            {
                if (Pos >= ChildrenGo.Count) Pos = Pos % ChildrenGo.Count;
                Transform t = mChildren[Pos];
                float distance = t.position.x - center.x;
                // Every child is shifted, with no distance check, by extents times the screen
                // height in local x, and Count rises once per child.
                t.localPosition -= new Vector3(extents * Screen.height, 0, 0);
                distance = t.position.x - center.x;
                Count++;
                if (UpIt != null)
                {
                    UpIt(t, IIndex, "GoLeft");
                }
                IIndex++;
                Pos++;
            }
        }
        //向右滑动时处理的逻辑
        public void RightDeal(Vector3 center, float extents)
        {
            var IIndex = 0;//ItemsIndex
            var Pos = Count % ChildrenGo.Count - 1;
            while (IIndex < ChildrenGo.Count)
            {
                if (Pos < 0) Pos += ChildrenGo.Count;
                Transform t = mChildren[Pos];
                float distance = t.position.x - center.x;
                // Mirror of LeftDeal: every child moves right by the same local amount and Count
                // falls once per child.
                t.localPosition += new Vector3(extents * Screen.height, 0, 0);
                distance = t.position.x - center.x;
                Count--;
                if (UpIt != null)
                {
                    UpIt(t, IIndex, "GoRight");
                }
                IIndex++;
                Pos--;
            }
        }
        public void ScrollToTop()
        {
            // Restores the first page (Count, panel position, clip offset and each child's
            // position recorded by Init), so Init must run first.
            Count = ChildrenGo.Count;
            transform.localPosition = InitLocalPosition;
            uiPanel.clipOffset = InitOffset;
            for (int i = 0; i < ChildrenGo.Count; i++)
            {
                ChildrenGo[i].transform.localPosition = ChildInitLocalPos[i];
            }
        }
        public void ScrollTo(int index)
        {
            if (mHorizontal)
            {

            }
            else
            {
                // Panel position and clip offset shift in opposite directions by LocalDis per
                // step, scrolling the content while the clip area stays put on screen; WrapContent
                // after each step recycles one item at a time. ScrollTo(4) takes three steps.
                Vector2 offset = uiPanel.clipOffset;
                Vector3 pos = transform.localPosition;
                var Dis = LocalDis;
                for (int i = 0; i < index - 1; i++)
                {
                    offset.y -= Dis;
                    pos.y += Dis;
                    transform.localPosition = pos;
                    uiPanel.clipOffset = offset;
                    WrapContent();
                }
            }
        }
    }
}
