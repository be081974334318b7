/*
 * Connects the voice control widget to the view tree. When the widget asks for the current command
 * list, the service walks visible layers and views from the highest index down. It collects each
 * control's voice texts into a command list and into a table that maps each text to that control's
 * VoiceIndex. When a recognition result arrives, it looks up the text, moves focus with
 * TouchFocusManager and feeds a Return key press and release. The single instance initializes the
 * widget in its constructor and retries every 100 ms on failure. CleanUp tears the widget down and
 * sets vcw to null.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;
using System.Collections.Generic;
using Tizen.Uix.VoiceControlWidget;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Manages a singleton VoiceService, because we make the VoiceService singleton.
    /// </summary>
    internal sealed class VoiceService
    {
        /// <summary>
        /// Eagerly created, so the widget is initialized the first time the class is used.
        /// </summary>
        private static readonly VoiceService instance = new VoiceService();
        /// <summary>
        /// Rebuilt on every command list request and handed to the widget through the event args.
        /// </summary>
        private VoiceCommandList voiceTextList;
        /// <summary>
        /// Maps each voice text to the VoiceIndex of the first control that claimed it; it is
        /// created only once Initialize gets past Prepare.
        /// </summary>
        private Dictionary<string, VoiceIndex> voiceTextTable;
        /// <summary>
        /// Null means not initialized, failed or terminated; the public method and both event
        /// handlers check it before doing anything.
        /// </summary>
        private VoiceControlWidget vcw;
        /// <summary>
        /// Created only when the first Initialize in the constructor fails.
        /// </summary>
        private Timer retryTimer;

        public static VoiceService Instance
        {
            get
            {
                return instance;
            }
        }

        // Called when the app termination happen. It does command list clear and unprepare vcw.
        public static void CleanUp()
        {
            instance.Terminate();
        }

        /// <summary>
        /// Removes voice controlling of a target control.
        /// </summary>
        /// <param name="voiceTexts"></param>
        public void RemoveTargetControlFromVoiceTextTable(string[] voiceTexts)
        {
            // Initialize leaves vcw non-null only after voiceTextTable exists, so this check also
            // protects the table access below.
            if (this.vcw == null)
                return;

            // Null, empty and unknown texts are skipped. Only the table entry is removed; the
            // command list already given to the widget keeps the text until the next rebuild, but
            // a match on it is then ignored.
            foreach (string voiceText in voiceTexts)
            {
                if (voiceText != null && voiceText != string.Empty && this.voiceTextTable.ContainsKey(voiceText))
                {
                    this.voiceTextTable.Remove(voiceText);
                }
            }
        }

        /// <summary>
        /// Runs in two phases. If creation fails, vcw is left null. If preparation fails, the
        /// handlers are detached and the widget is deinitialized before vcw is set to null, so a
        /// retry starts from a fresh widget.
        /// </summary>
        private void Initialize()
        {
            try
            {
                this.vcw = new VoiceControlWidget();
                this.vcw.Initialize();
            }
            catch (OutOfMemoryException e)
            {
                TNLog.E("VoiceControlWidget initalization fails : Exception message: " + e.Message);
                this.vcw = null;
                return;
            }
            catch (InvalidOperationException e)
            {
                TNLog.E("VoiceControlWidget initalization fails : Exception message: " + e.Message);
                this.vcw = null;
                return;
            }

            try
            {
                this.vcw.RecognitionResult += OnRecognitionResult;
                this.vcw.CurrentCommandList += OnMakeCandidatedVoiceTextList;
                // Prepare is called only while the widget reports the Initialized state.
                if (this.vcw.State == State.Initialized)
                    this.vcw.Prepare();

                this.voiceTextTable = new Dictionary<string, VoiceIndex>();
            }
            catch (InvalidOperationException e)
            {
                TNLog.E("VoiceControlWidget Prepare fails : Exception message: " + e.Message);
                this.vcw.CurrentCommandList -= OnMakeCandidatedVoiceTextList;
                this.vcw.RecognitionResult -= OnRecognitionResult;
                this.vcw.Deinitialize();
                this.vcw = null;
            }
        }

        /// <summary>
        /// Private, so the static field is the only instance.
        /// </summary>
        private VoiceService()
        {
            Initialize();

            if (this.vcw == null)
            {
                // NUI timers count in milliseconds, so retries happen every 100 ms.
                this.retryTimer = new Timer(100);
                this.retryTimer.Tick += OnRetryToInitializeVCW;
                this.retryTimer.Start();
            }
        }

        /// <summary>
        /// Each tick calls Initialize, which creates a new widget. Returning true keeps the NUI
        /// timer running, and returning false stops it once initialization succeeds.
        /// </summary>
        private bool OnRetryToInitializeVCW(object source, global::Tizen.NUI.Timer.TickEventArgs e)
        {
            Initialize();

            if (this.vcw == null)
            {
                TNLog.E("Retry to intialize VoiceCotrolWidget");
                return true;
            }
            else
            {
                TNLog.E("Finish to intialize VoiceCotrolWidget");
                return false;
            }
        }

        /// <summary>
        /// Stops any retry timer first. The widget is unprepared only in the Initialized or Ready
        /// states; then the handlers are detached and the widget is deinitialized.
        /// </summary>
        private void Terminate()
        {
            if (vcw == null)
                return;

            try
            {
                if (this.retryTimer != null)
                {
                    this.retryTimer.Tick -= OnRetryToInitializeVCW;
                    this.retryTimer.Stop();
                    this.retryTimer.Dispose();
                    this.retryTimer = null;
                }

                if (this.vcw.State == State.Initialized || this.vcw.State == State.Ready)
                {
                    this.vcw.Unprepare();
                }
                else
                {
                    // The catch below handles this exception, so the handler removal and
                    // Deinitialize calls that follow are skipped for other states.
                    throw new Exception("vcw state is not initalized or ready");
                }

                this.vcw.CurrentCommandList -= OnMakeCandidatedVoiceTextList;
                this.vcw.RecognitionResult -= OnRecognitionResult;
                this.vcw.Deinitialize();
            }
            catch (InvalidOperationException e)
            {
                TNLog.E("VoiceControlWidget Terminate fails : Exception message: " + e.Message);
            }
            catch (Exception e)
            {
                TNLog.E("VoiceControlWidget Terminate fails : Exception message: " + e.Message);
            }
            finally
            {
                //make sure to impossible calling unprepare and deinitialize without recreate
                if (vcw != null)
                    this.vcw = null;
            }
        }

        /// <summary>
        /// Feeds the same Key object twice, changing only State, so the window receives a key-down
        /// followed by a key-up.
        /// </summary>
        private void SendPressedEnterKey()
        {
            Key key = new Key();
            key.Time = 0;
            key.KeyModifier = 0;
            key.KeyPressedName = "Return";
            key.KeyCode = 36;
            key.State = Key.StateType.Down;
            Window.Instance.FeedKey(key);

            key.State = Key.StateType.Up;
            Window.Instance.FeedKey(key);
        }

        /// <summary>
        /// Handles a recognition result: the recognized command text selects the control to focus
        /// and activate.
        /// </summary>
        private void OnRecognitionResult(object sender, RecognitionResult e)
        {
            if (this.vcw == null)
            {
                TNLog.E("vcw is null.");
                return;
            }

            VoiceCommand voiceCommand = e.CommandList.Current;
            if (voiceCommand == null)
            {
                TNLog.E("RecognitionResult VoiceCommand result is null.");
                return;
            }

            TNLog.I(string.Format("RecognitionResult Count[{0}] VoiceText[{1}]", e.CommandList.Count, voiceCommand.Command));

            // Texts with no table entry, including ones removed through
            // RemoveTargetControlFromVoiceTextTable, are ignored.
            if (this.voiceTextTable.ContainsKey(voiceCommand.Command) == false)
                return;

            VoiceIndex voiceIndex = this.voiceTextTable[voiceCommand.Command];
            // Focus is moved to the target cell before the key events are fed, so the Return press
            // arrives after the focus change.
            TouchFocusManager.Instance.SetFocus(voiceIndex.TargetControl, voiceIndex.IndexOfXAxis, voiceIndex.IndexOfYAxis);
            SendPressedEnterKey();
        }

        private void OnMakeCandidatedVoiceTextList(object sender, CurrentCommandListEventArgs e)
        {
            if (this.vcw == null)
                return;

            TNLog.P("Start to make voice text list");

            // Make VoiceTextList that have candidated voiceTexts.
            voiceTextTable.Clear();
            // The table is cleared and the list replaced on every request, so controls that are
            // gone or hidden since the last request drop out.
            voiceTextList = new VoiceCommandList();

            // Lets a stop from a modal control, found at any depth, also end the outer loop over
            // layers.
            bool isTraverseStopped = false;
            // Layers are visited from the highest index down to 0, and the same order is used for
            // children within each layer.
            for (int layerIndex = (int)Window.Instance.LayerCount - 1; layerIndex >= 0; layerIndex--)
            {
                Layer layer = Window.Instance.GetLayer((uint)layerIndex);
                if (layer == null || layer.Visibility == false)
                    continue;

                // Children are placed into slots by SiblingOrder, so two children with the same
                // order share one slot and the later one wins. For example, three children with
                // orders 0, 1 and 2 fill slots 0 to 2, leave slot 3 null, and are visited in the
                // order 2, 1, 0.
                View[] childrenInLayer = new View[layer.ChildCount + 1];  //To avoid ArgumentOutOfException exception
                View childView = null;
                for (uint childIndex = 0; childIndex < layer.ChildCount; childIndex++)
                {
                    childView = layer.GetChildAt(childIndex);
                    if (childView == null)
                        continue;

                    if (childView.SiblingOrder >= 0)
                    {
                        childrenInLayer[childView.SiblingOrder] = childView;
                    }
                }

                for (int childIndex = childrenInLayer.Length - 1; childIndex >= 0; childIndex--)
                {
                    // Null slots, invisible views and views with near-zero opacity are skipped
                    // along with their whole subtrees.
                    if (childrenInLayer[childIndex] == null || childrenInLayer[childIndex].Visibility == false ||
                                                               childrenInLayer[childIndex].Opacity < 0.000001)
                        continue;

                    // A false result means a modal control was reached, so nothing behind it is
                    // collected.
                    if (Traverse(childrenInLayer[childIndex]) == false)
                    {
                        isTraverseStopped = true;
                        break;
                    }
                }

                if (isTraverseStopped)
                    break;
            }

            // Assigning the list to the event args is how it reaches the widget.
            e.CommandList = voiceTextList;
            TNLog.P("End to make voice text list. the count of list " + voiceTextList.Count);
        }

        /// <summary>
        /// Adds the view's own voice texts first, then recurses into its children from the highest
        /// SiblingOrder down. It returns false when a modal control is reached, after that
        /// control's own subtree has been collected.
        /// </summary>
        private bool Traverse(View view)
        {
            Control control = view as Control;
            if (control != null && control.VoiceTexts != null)
            {
                foreach (string voiceText in control.VoiceTexts)
                {
                    if (voiceText == null || voiceText == string.Empty)
                        continue;

                    // The first control reached keeps the mapping. If a front control and a rear
                    // control both use "Play", recognizing "Play" focuses the front one.
                    if (voiceTextTable.ContainsKey(voiceText) == false)
                    {
                        voiceTextTable.Add(voiceText, control.VoiceIndex);
                        TNLog.I(string.Format("VoiceText[{0}] Target[{1}] Index[{2}:{3}:{4}]", voiceText, control.VoiceIndex.TargetControl,
                                               control.VoiceIndex.IndexOfXAxis, control.VoiceIndex.IndexOfYAxis, control.VoiceIndex.IndexOfZAxis));
                    }
                    else
                    {
                        TNLog.I(string.Format("Detected empty string or duplicated voiceText input[{0}] Target[{1}] Index[{2}:{3}:{4}]", voiceText, control.VoiceIndex.TargetControl,
                                               control.VoiceIndex.IndexOfXAxis, control.VoiceIndex.IndexOfYAxis, control.VoiceIndex.IndexOfZAxis));
                    }

                    // A command is added even for a duplicate text, so the list can contain the
                    // same text more than once, while the table still points to the first control.
                    VoiceCommand command = new VoiceCommand()
                    {
                        Command = voiceText,
                        Type = CommandType.Widget,
                        Format = CommandFormat.Fixed
                    };
                    voiceTextList.Add(command);
                }
            }

            // Children are ordered by SiblingOrder here in the same way as the layer children
            // above.
            View[] children = new View[view.ChildCount + 1];  //To avoid ArgumentOutOfException exception
            View childView = null;
            for (uint i = 0; i < view.ChildCount; i++)
            {
                childView = view.GetChildAt(i);
                if (childView == null)
                    continue;

                if (childView.SiblingOrder >= 0)
                {
                    children[childView.SiblingOrder] = childView;
                }
            }

            for (int childIndex = children.Length - 1; childIndex >= 0; childIndex--)
            {
                if (children[childIndex] == null || children[childIndex].Visibility == false ||
                                                    children[childIndex].Opacity < 0.000001)
                    continue;

                Control childControl = children[childIndex] as Control;
                // Only controls can opt out through StateVoiceTouchEnable; plain views are always
                // descended into.
                if (childControl != null && childControl.StateVoiceTouchEnable == false)
                    continue;

                // Passes a modal stop up through every enclosing level.
                if (Traverse(children[childIndex]) == false)
                    return false;
            }

            Control selfControl = view as Control;
            // A modal control stops the walk only after its own texts and children are collected,
            // so lower siblings and lower layers are left out.
            if (selfControl != null && selfControl.StateModalEnable == true)
                return false;

            return true;
        }
    }
}
