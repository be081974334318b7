/*
 * Base of a tree of UI components. Each component has a Parent and, through m_control, an optional
 * list of children, and keeps the GUI node that BPI returns in Node. Run builds a component: it
 * refreshes its elements, then either inserts its own node or, when not inserting, hands node
 * creation to m_control.GenerateItem, and finally lets m_control load the children. A leaf
 * component with no m_control adds or inserts its own node and stops there. The update, removal
 * and search methods recurse over the same child lists, and focus and selection events go to the
 * shared observer and KPI logger before the base handlers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.TV.ContextAware;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
	public abstract class Component: Entity
	{
		public enum EStatus {
			Normal,
			WaitingForUserResponse,
			Movable
		};

		public enum SubMenu {
			None,		// do not support 'Menu'
			Move,		// support 'Move' only
			MoveAndRemove,	// support 'Move' and 'Remove'
			Remove		// support 'Remove' only
		}

		public enum Preloading {
			Unknown,
			No,
			Always,
			Selected
		};

		/// <summary>
		/// Defaults to offering both Move and Remove; subclasses narrow it through the protected
		/// setter.
		/// </summary>
		public SubMenu MenuOption { get; protected set; } = SubMenu.MoveAndRemove;

		/// <summary>
		/// Null until AddItem or InsertItem runs; children pass it to BPI as their parent node, so
		/// a child added before its parent passes a null parent.
		/// </summary>
		public object Node { get; protected set; } = null;
		public Component Parent { get; protected set; } = null;
		/// <summary>
		/// Holds the child list (listComponent); null for leaf components, which every
		/// child-walking method here treats as having no children.
		/// </summary>
		protected ComponentControl m_control = null;
		public EStatus status = EStatus.Normal;
		private object userdata = null;

		protected Component(Component parent, string classId, string instanceId)
		{
			Parent = parent;
			ClassID = classId;
			InstanceID = instanceId;
		}

		public virtual bool WantToFocus(ref int priority)
		{
			return false;
		}

		public virtual Preloading WantToPreload()
		{
			return Preloading.No;
		}

		public void SetStatus(EStatus status)
		{
			this.status = status;
		}

		public EStatus Status()
		{
			return status;
		}

		public virtual void SetUserData(object userdata)
		{
			this.userdata = userdata;
		}

		protected object UserData()
		{
			return userdata;
		}

		public virtual bool WantToMaintainLastFocus()
		{
			return false;
		}

		/// <summary>
		/// These two carry the arguments of Run(Component) into the parameterless Run and are set
		/// only for the length of that call.
		/// </summary>
		private bool flagInsert = false;
		private Component prevComponent = null;

		/// <summary>
		/// Searches this subtree depth-first by ID and keeps going after a match, so every match is
		/// appended to list; list may be null to only test whether any exists.
		/// </summary>
		public bool GetComponents(string id, List<Component> list)
		{
			bool found = false;
			if (ID == id)
			{
				if (list != null)
				{
					list.Add(this);
				}
				found = true;
			}
			if (m_control?.listComponent != null)
			{
				foreach (Component item in m_control.listComponent)
				{
					found |= item.GetComponents(id, list);
				}
			}
			return found;
		}

		/// <summary>
		/// Appends this component's node under the parent's node, or creates it as a root when
		/// there is no parent; the log indents four spaces per level, e.g. depth 2 gives eight
		/// spaces.
		/// </summary>
		public object AddItem()
		{
			using (new CheckTime(string.Format("AddItem ID:{0}", ID)))
			{
				if (Parent == null)
				{
					Node = BPI.GetInstance().AddItem(null, this);
				}
				else
				{
					Node = BPI.GetInstance().AddItem(Parent.Node, this);
				}

				string blank = new string(' ', Depth() * 4);
				Logger.Debug("AddItem : " + blank + ID + ",      Parent " + (Parent?.Node != null ? "exist" : "null"));
				return Node;
			}
		}

		/// <summary>
		/// Like AddItem, but places the node relative to previous's node, and a null previous
		/// passes a null sibling; a root is still appended because there is no parent node to
		/// insert into.
		/// </summary>
		public object InsertItem(Component previous)
		{
			if (Parent == null)
			{
				Node = BPI.GetInstance().AddItem(null, this);
			}
			else
			{
		        Node = BPI.GetInstance().InsertItem(Parent.Node, previous != null ? previous.Node : null, this);
			}

			string blank = new string(' ', Depth() * 4);
			Logger.Debug("InsItem : " + blank + ID);
			return Node;
		}

		public Component Child(Component comp)
		{
			// Matches by reference, so this only confirms that comp is a direct child.
			return m_control?.listComponent?.Find(item => (item == comp));
		}

		public Component Child(string id)
		{
			return m_control?.listComponent?.Find(item => (item.ID == id));
		}

		/// <summary>
		/// Returns the live list itself, not a copy, or null when there is no m_control.
		/// </summary>
		public List<Component> ChildAll()
		{
			return m_control?.listComponent;
		}

		/// <summary>
		/// Gives comp's index among the direct children, or -1 if it is absent. With checkVisible,
		/// hidden siblings before comp are not counted: for [A visible, B hidden, C], C is at 2
		/// normally and at 1 with checkVisible.
		/// </summary>
		public int Position(Component comp, bool checkVisible = false)
		{
			int cout = 0;
			if (m_control?.listComponent != null)
			{
				foreach (Component item in m_control.listComponent)
				{
					if (item == comp)
					{
						return cout;
					}
					if ((checkVisible) && (!item.Visible))
						continue;
					cout++;
				}
			}
			return -1;
		}

		public int VisibleChildCount()
		{
			int cout = 0;
			if (m_control?.listComponent != null)
			{
				foreach (Component item in m_control.listComponent)
				{
					if (item.Visible)
					{
						cout++;
					}
				}
			}

			return cout;
		}

		/// <summary>
		/// Refreshes each element and then each item of its menu; elements without a menu are
		/// skipped after their own update.
		/// </summary>
		public void UpdateElements()
		{
			using (new CheckTime(string.Format("UpdateElements:{0}", ID)))
			{
				if (Elements == null)
					return;

				foreach (var e in Elements)
				{
					e.Update();
					if (e.Menu == null)
						continue;
					else
					{
						foreach (var m in e.Menu)
						{
							m.Update();
						}
					}
				}
			}
		}

		/// <summary>
		/// Refreshes elements before the GUI node, so the node is redrawn from updated data, then
		/// recurses into every child in list order.
		/// </summary>
		public void UpdateAll()
		{
			UpdateElements();
			UpdateItem();
			if (m_control?.listComponent != null)
			{
				foreach (Component item in m_control.listComponent)
				{
					item.UpdateAll();
				}
			}
		}

		/// <summary>
		/// Descends only into the first direct child whose class ID contains s/app.layer; later
		/// matches and other children are left untouched.
		/// </summary>
		public void UpdateAppLayer()
		{
			UpdateElements();
			UpdateItem();
			if (m_control?.listComponent != null)
			{
				foreach (Component item in m_control.listComponent)
				{
					string type = item.ClassID;
					if (type.Contains("s/app.layer"))
					{
						item.UpdateAll();
						break;
					}
				}
			}
		}

		public void UpdateItem()
		{
			BPI.GetInstance().UpdateItem(Node, (Entity)this);
			Logger.Debug("UpdateItem : " + ID);
		}

		public void SetFocus()
		{
			BPI.GetInstance().SetFocus(Node);
			Logger.Debug("SetFocus : " + ID);
		}

		public bool IsVisible()
		{
			bool visibility = BPI.GetInstance().IsVisible(Node);
			Logger.Debug("IsVisible : " + ID + " = " + visibility.ToString());
			return visibility;
		}

		/// <summary>
		/// The GUI node is removed before m_control is checked, so with no m_control the node is
		/// gone but no list changes; exceptions are logged and rethrown.
		/// </summary>
		public void RemoveChild(Component child)
		{
			try
			{
				BPI.GetInstance().RemoveItem(child.Node);
				if (m_control == null)
				{
					Logger.Debug("this component doesn't have any child!!!" + child.ID);
					return;
				}
				m_control.RemoveChild(child);
	                	Logger.Debug("RemoveChild Item : " + child.ID);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				throw e;
			}
		}

		/// <summary>
		/// Removes each child's node and recursively empties that child's subtree, so OnExit runs
		/// on every component visited, leaves and this one included. The list is cleared only after
		/// the loop because changing it while enumerating would throw.
		/// </summary>
		public void RemoveChildAll()
		{
	                Logger.Debug("RemoveChildAll Parent : " + ID);
			if (m_control?.listComponent != null)
			{
				foreach (Component child in m_control.listComponent)
				{
	                		Logger.Debug("RemoveChildAll Item : " + child.ID);
					BPI.GetInstance().RemoveItem(child.Node);
					child.RemoveChildAll();
				}

				m_control.listComponent.Clear();

	                	Logger.Debug("RemoveChildAll Item : Done.");
			}

			OnExit();
		}

		/// <summary>
		/// Reloading needs an existing GUI node, so a call before Run is ignored; it loads with
		/// syncCount 0, the same default that Run uses.
		/// </summary>
		public void ReloadChild()
		{
			Logger.Debug(string.Format("Reload Children Components. => {0}", ID));

			if (m_control == null)
			{
				Logger.Debug(string.Format("m_control of {0} is null", ID));
				return;
			}

			if (Node != null)
			{
				m_control.Load(0);
			}
			else
			{
				Logger.Debug("GUI Node isn't created yet. Skip this request.");
			}
		}

		public static string ComponentID(string classID, string instanceId)
		{
			return classID + "@" + instanceId;
		}

		/// <summary>
		/// Requires m_control to be set, because leaf components have none.
		/// </summary>
		public void RequestCreateSubComponents(string[] ids, bool useThread)
		{
			m_control.RequestCreateSubComponents(ids, useThread);
		}

		/// <summary>
		/// Runs in insert mode, so the node goes next to prev's node instead of being appended;
		/// both fields are reset once Run returns.
		/// </summary>
		public void Run(Component prev)
		{
			flagInsert = true;
			prevComponent = prev;
			Run();
			prevComponent = null;
			flagInsert = false;
		}

		/// <summary>
		/// A call from a thread other than the BPI main thread is only logged and still goes on. In
		/// insert mode the node is inserted, and components with m_control then load their
		/// children. Otherwise m_control.GenerateItem is called instead of AddItem.
		/// </summary>
		public virtual void Run(int syncCount = 0)
		{
			int mainID = BPI.GetInstance().MainThreadID();
			int threadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
			if (mainID != threadID)
			{
				Logger.Exception(new Exception(String.Format("Run() has been called by ThreadID[{0}]  (Main:[{1}])", threadID, mainID)));
			}

			using (var check = new CheckTime(string.Format("CompRun:{0}", ID)))
			{
				Logger.Debug("ID:" + ID + ", Depth:" + Depth());
				UpdateElements();
				if (flagInsert == true)
				{
	                		if (m_control == null)
					{
						Logger.Debug("m_control is null. leaf comp: " + this.ToString());
	                			InsertItem(prevComponent);
						return;
	                		}
					InsertItem(prevComponent);
				}
				else
				{
	                		if (m_control == null)
					{
						Logger.Debug("m_control is null. leaf comp: " + this.ToString());
	                			AddItem();
						return;
	                		}
					m_control.GenerateItem();
				}

				check.Check();

				m_control.Load(syncCount);
			}
		}

		public virtual void OnExit() {
		}

		/// <summary>
		/// Builds the ID path from the root down, joined with &gt;, e.g. root R, child L and this T
		/// give R&gt;L&gt;T.
		/// </summary>
		public string Address()
		{
			Component comp = this;
			string path = null;
			while (comp != null)
			{
				if (path == null)
				{
					path = comp.ID;
				}
				else
				{
					path = comp.ID + ">" + path;
				}
				comp = comp.Parent;
			}
			return path;
		}

		/// <summary>
		/// Counts ancestors, so a root is 0 and its child is 1.
		/// </summary>
		public int Depth()
		{
			int depth = 0;
			Component comp = Parent;
			while (comp != null)
			{
				depth++;
				comp = comp.Parent;
			}
			return depth;
		}

		/// <summary>
		/// Splits at the first @, so a@b@c gives class a and instance b@c, and an ID without @ is
		/// all class with an empty instance; a class ID that contains @ does not survive a round
		/// trip through ComponentID.
		/// </summary>
		public static void SeperateComponentID(string id, out string classID, out string instanceID)
		{
		    int index = id.IndexOf('@');
		    if (index == -1) {
			classID = id;
			instanceID = "";
			return ;
		    }
		    classID = id.Substring(0, index);
		    instanceID = id.Substring(index + 1);
		}

		public override void OnShow()
		{
			Logger.Debug(String.Format("OnShow:{0}", ID));
		}

		public override void OnHide()
		{
			Logger.Debug(String.Format("OnHide:{0}", ID));
		}

		/// <summary>
		/// Every focus sets Vdb FocusMove to 1; when GuiLog is 1, two debug toasts show the ID, the
		/// managed heap size and the element JSON. element.Parent must be non-null because its ID
		/// is reported to the observer.
		/// </summary>
		public override void OnFocused(Element element)
		{
			Common.Util.Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.FocusMove, 1);

			if (Common.Util.Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.GuiLog) == 1)
			{
				BPI.GetInstance().ShowToastDebugPopup(new ToastPopup(String.Format("Focus : {0} / {1}", ID, GC.GetTotalMemory(false))));
				BPI.GetInstance().ShowToastDebugPopup(new ToastPopup(String.Format("  {0}", element.UIJson)));
			}

			using (new CheckTime("OnFocused"))
			{
				Logger.Debug("ID:" + ID);

				Common.Util.Singleton<ComponentObserver>.GetInstance().SetFocused(this, element.Parent.ID);
				Common.Util.Singleton<KPILogger>.GetInstance().SetCurFocusedComp(this);
				base.OnFocused(element);
			}

			//Launcher 내부에서, AppListManger.Preloading 모듈을 실행한다.
			if (Parent != null)
			{
				if (Parent.Parent != null)
				{
					// Preloading runs only for components two levels below the component whose ID
					// equals the first-screen class ID.
					if (Parent.Parent.ID == ComponentFirstScreen.CLASS_ID)
					{
						Logger.Debug("OnFocused : " + ID);
						AppListManager Manager = new AppListManager(null);
						Manager.Preloading(ID);
					}
				}
			}
		}

		public override void OnUnfocused(Element element)
		{
			Logger.Debug("ID:" + ID);
			Common.Util.Singleton<ComponentObserver>.GetInstance().SetUnfocused(element.Parent.ID);
			base.OnUnfocused(element);
		}

		/// <summary>
		/// The KPI hide reason is recorded as a click; ContextAwareManager is told of the action on
		/// a thread-pool task, so the base handler does not wait for it.
		/// </summary>
		public override void OnSelected(Element element)
		{
			using (var check = new CheckTime(string.Format("OnSelected ID:{0}", ID)))
			{
				Logger.Debug(string.Format("UIJson:{0}", element.UIJson));

				Common.Util.Singleton<ComponentObserver>.GetInstance().SetSelected(element.Parent.ID);
				check.Check();

				var kpi = Common.Util.Singleton<KPILogger>.GetInstance();
				kpi.SetHideReason("click", this);
				check.Check();

				Task.Run(()=>
				{
					ContextAwareManager.SetFirstscreenAction(ID, element.UIJson);
				});
				check.Check();

				base.OnSelected(element);
			}
		}

		public virtual void OnVoiceCommand(string sid)
		{
		}

		/// <summary>
		/// Returns null when BPI throws; the exception is only logged.
		/// </summary>
		public static Entity FocusedEntity()
		{
			Entity comp = null;
			try
			{
				comp = BPI.GetInstance().FocusedEntity();
				Logger.Debug("FocusedCompoennt : " + comp);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}
			return comp;
		}

		// incorporate info to KPI.
		// 'n' is none.
		public virtual string ContentType() { return "n"; }
		public virtual string ContentInfo() { return "n"; }
		// section info to KPI
		public virtual string AcceleratorSectionInfo() { return "n"; }
		public virtual string AcceleratorType() { return "n"; }
		public virtual string AcceleratorInfo() { return "n"; }
		// content's voice command information
		public virtual string VoiceName() { return null; }


		/// <summary>
		/// Counts the visible children of each visible child, but only when the parent is the app
		/// or system layer, and otherwise leaves 0; e.g. visible children with 3 and 2 visible
		/// children and a hidden one with 4 give 5. Parent must be non-null.
		/// </summary>
		public void AcceleratorTileCount(out int acceleratorTileCount)
		{
			acceleratorTileCount = 0;
			Logger.Debug(string.Format("CurrentID:{0}, ParentID:{1}/{2}", ID, Parent.ID, Parent.ClassID));
			if (Parent.ClassID == ComponentAppLayer.CLASS_ID || Parent.ClassID == ComponentSystemLayer.CLASS_ID)
			{
				if (m_control?.listComponent != null)
				{
					foreach (Component item in m_control.listComponent)
					{
						if (item.Visible)
						{
							acceleratorTileCount += item.VisibleChildCount();
						}
					}
				}
				Logger.Debug("COUNT : " + acceleratorTileCount);
			}
		}

		/*
		 * positionIndex to KPI.
		 */
		public void GetAcceleratorTilePositionIndex(out int positionIndex)
		{
			// Numbers this tile across every visible group under its grandparent, adding the
			// visible tiles of earlier groups as an offset. E.g. G1 with 3 visible tiles and this
			// tile at position 1 of G2 give 3 + 1 = 4. The position inside the group counts hidden
			// tiles, unlike the offset. The result is -1 when the ancestry is too short, the layer
			// is not the app or system layer, or the tile is not found.
			if (Parent == null || Parent.Parent == null || Parent.Parent.Parent == null)
			{
				positionIndex = -1;
				Logger.Error("It is not acclerator: " + ID);
				return;
			}

			int acceleratorTileCount = 0;
			if (Parent.Parent.Parent?.ClassID == ComponentAppLayer.CLASS_ID ||
			    Parent.Parent.Parent.ClassID == ComponentSystemLayer.CLASS_ID)
			{
				if (Parent.Parent.m_control?.listComponent == null)
				{
					positionIndex = -1;
					Logger.Debug("Laucher's m_control is null");
					return;
				}
				foreach (Component item in Parent.Parent.m_control.listComponent)
				{
					if (item.Visible == false)
						continue;
					int position = item.Position(this);
					if (position != -1)
					{
						positionIndex = position + acceleratorTileCount;
						Logger.Debug("positionIndex: " + positionIndex.ToString() + " /acceleratorTileCount: " + acceleratorTileCount.ToString());
						return;
					}
					acceleratorTileCount += item.VisibleChildCount();
				}
			}

			positionIndex = -1;
			Logger.Debug("Does not found: " + ID);
		}

		public void PositionIndex(out int positionIndex, out string positionId)
		{
			// For children of the app or system layer, walks every layer under the grandparent in
			// order and counts the visible components before this one, and also keeps the ID of
			// the last one counted. E.g. layers [A, hidden B] then [this] give 1 and A. Each layer
			// walked must have an m_control.
			positionIndex = 0;
			positionId = "";
			Logger.Debug(string.Format("CurrentID:{0}, ParentID:{1}/{2}", ID, Parent.ID, Parent.ClassID));
			if (Parent.ClassID == ComponentAppLayer.CLASS_ID || Parent.ClassID == ComponentSystemLayer.CLASS_ID)
			{
				int flag = 0;
	                	if (Parent.Parent?.m_control?.listComponent != null)
				{
					foreach (Component layer in Parent.Parent.m_control.listComponent)
					{
	                        			Logger.Debug("LAYER ID:" + layer.ID);
						foreach (Component item in layer.m_control.listComponent)
						{
	                            				Logger.Debug("    COMP ID:" + item.ID);
							if (item == this)
							{
								flag = 1;
								break;
							}
							if (item.Visible)
							{
								positionIndex++;
								positionId = item.ID;
							}
						}
						if (flag == 1)
						{
							break;
						}
					}
				}
				Logger.Debug("Current App/System Index : " + positionIndex);
			}
		}

		/*
		 * debug purpose
		 * it returns current components hierarchy.
		 */
		public string DebugInfo(int depth)
		{
			// Indents one space per level, lists each element as >index:UIJson, then recurses into
			// the children with depth+1.
			string info = "";
			info += new string(' ', depth) + ID + "\n";
			int elemCount = 0;
			if (Elements != null) {
				foreach (Element elem in Elements) {
					info += new string(' ',depth) + ">" + elemCount++.ToString() + ":" + elem.UIJson + "\n";
				}
			}
			if (m_control?.listComponent != null) {
				foreach (Component c in m_control.listComponent) {
					info += c.DebugInfo(depth+1);
				}
			}
			return info;
		}
	}
}
