using System.Reflection;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.System;


namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// A View that emits signal when the user clicked.
    /// </summary>
    /// <since_tizen>4</since_tizen>
    public class SAFButton : Button, IBinder
    {
        /// <summary>
        /// Min and Max are sentinels, never bound. Min equals BindData's -1 for unbound names.
        /// </summary>
        public enum BindPropertyType
        {
            Min = -1,
            TEXT,
            ICON_URL,
            TOOLTIPS_TEXT,
            Max
        }

        // properties
        DelegateCommand ClickCommand { get; set; }

        BindData bindData = null;

        public string TtsText { get; set; } = null;

        /// <summary>
        /// Create a new instance of a Button.
        /// </summary>
        /// <since_tizen>4</since_tizen>
        public SAFButton(string Type) : base(Type)
        {
            // Every constructor subscribes the key handler and creates bindData with
            // UpdateProperty as its callback.
            this.KeyEvent += OnKeyEvent;
            bindData = new BindData(UpdateProperty);
        }

        /// <summary>
        /// create a new instance of SAFButton
        /// </summary>
        public SAFButton() : base((Attributes)null)
        {
            this.KeyEvent += OnKeyEvent;
            bindData = new BindData(UpdateProperty);
        }

        /// <summary>
        /// Creates a initialized Button.
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        public SAFButton(Attributes Attrs) : base(Attrs)
        {
            this.KeyEvent += OnKeyEvent;
            bindData = new BindData(UpdateProperty);
        }

        /// <summary>
        /// Dispose all view
        /// </summary>
        /// <param name="type">Dispose type.</param>
        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("SAFButton dispose function in");
            if (this.disposed)
            {
                return;
            }

            // bindData is released only on explicit disposal, while the key handler below is
            // removed on every path.
            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                if (bindData != null)
                {
                    bindData.Dispose();
                    bindData = null;
                }
            }
            this.KeyEvent -= OnKeyEvent;
            //Release your own unmanaged resources here.
            //You should not access any managed member here except static instance.
            //because the execution order of Finalizes is non-deterministic.

            // Call base class Dispose().
            base.Dispose(type);
            SAFLogger.Log("SAFButton dispose function out");
        }

        /// <summary>
        /// Only the Down state of Return triggers the command. Key-up and other keys pass through.
        /// </summary>
        private bool OnKeyEvent(object sender, KeyEventArgs e)
        {
            if (e.Key.State == global::Tizen.NUI.Key.StateType.Down)
            {
                // get the focus information at SAFButton
                SAFFocusMgr manager = SAFFocusMgr.GetInstance();
                switch (e.Key.KeyPressedName)
                {
                    case "Return":
                        CommandEventArgs clickArg = new CommandEventArgs(e, null);
                        if (ClickCommand != null)
                        {
                            ClickCommand.Execute(sender, clickArg);
                        }
                        else
                        {
                            SAFLogger.Log("[SAFButton.cs@init]clickcommand is null, do nothing");
                        }
                        break;
                    default:
                        break;
                }

            }
            // Returning false leaves the key event unconsumed, so it continues to propagate after
            // the command runs.
            return false;
        }


        /// <summary>
        /// Bind Command
        /// </summary>
        /// <param name="cmd">Parameter #1 bind command</param>
        public void BindCommand(DelegateCommand cmd)
        {
            ClickCommand = cmd;
        }

        /// <summary>
        /// BindProperty
        /// </summary>
        /// <remarks>
        /// use DataBinder to map logic code to preference field. refactory from addact version
        /// </remarks>
        public void BindProperty(BindPropertyType propertyType, ViewModelBase ViewModel, string VMPropertyName)
        {
            SAFLogger.Log("[SAFButton.cs] srcPropertyName = " + propertyType + ",VM = " + ViewModel
                + ", binding VMPropertyName = " + VMPropertyName);
            bindData.AddBindData((int)propertyType, ViewModel, VMPropertyName);
        }

        public void UnBindProperty(BindPropertyType _propertyType)
        {
            SAFLogger.Log("_propertyType = " + _propertyType);
            bindData.DelBindData((int)_propertyType);
        }


        public void UpdateProperty(int bindType, PropertyInfo propertyInfo, ViewModelBase _viewModel)
        {
            BindPropertyType propertyType = (BindPropertyType)bindType;
            SAFLogger.Log("bindType = " + bindType + ",propertyType = " + propertyType);
            // Names BindData could not match arrive as -1 (Min) and stop here, as do properties
            // the view model lacks.
            if (propertyType.Equals(BindPropertyType.Min) ||
                            propertyType.Equals(BindPropertyType.Max) ||
                            propertyInfo == null)
            {
                SAFLogger.Log("bindType or propertyInfo is null, return");
                return;
            }

            if (propertyType.Equals(BindPropertyType.TEXT))
            {
                // A null property value shows as empty text.
                Text = global::System.Convert.ToString(propertyInfo.GetValue(_viewModel, null));
            }
            else if (propertyType.Equals(BindPropertyType.ICON_URL))
            {
                IconURL = global::System.Convert.ToString(propertyInfo.GetValue(_viewModel, null));
            }
            else if (propertyType.Equals(BindPropertyType.TOOLTIPS_TEXT))
            {
                string str = global::System.Convert.ToString(propertyInfo.GetValue(_viewModel, null));
                // An empty string keeps the previous tooltip, whereas Text and IconURL accept
                // empty values.
                if (!str.Equals(string.Empty))
                    TooltipsText = str;
            }
            else
            {
                SAFLogger.Log("vmText is not Text either IconURL");
            }

        }



    }
}
