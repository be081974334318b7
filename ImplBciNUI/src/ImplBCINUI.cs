/*
 * Exposes the chooser through ImplBciNUI, a BCIBase subclass: callers add entities, show the
 * chooser, steer focus with commands and destroy it. The entity list created here is shared by
 * reference with the ChooserHandler, so the AddItem calls made before ShowChooser decide which
 * rows are shown.
 */
using System;
using System.Collections.Generic;

using Com.Quavilor.TV.BixbyChooser;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public class ImplBciNUI : BCIBase
    {
        List<BixbyChooserEntity> listEntity = null;

        ChooserHandler bixbyChooserHandler = null;

        public ImplBciNUI()
        {
            listEntity = new List<BixbyChooserEntity>();
            bixbyChooserHandler = new ChooserHandler(listEntity);
        }

        public void AddItem(BixbyChooserEntity entity)
        {
            // Contains relies on the entity's equality, so adding the same entity twice yields one
            // row.
            if (!listEntity.Contains(entity))
            {
                listEntity.Add(entity);
            }
        }

        public void ShowChooser()
        {
            bixbyChooserHandler.ShowChooser();
        }

        public void DestoryChooser()
        {
            bixbyChooserHandler.DestroyChooser();
            // The handler is dropped after teardown, so IsChooserShown then reports false; the
            // shared list is emptied as well.
            bixbyChooserHandler = null;
            listEntity.Clear();
        }

        public bool IsChooserShown()
        {
            return bixbyChooserHandler?.FlagShow ?? false;
        }

        public void SendCommand(BCICommand command, int nth = -1)
        {
            switch(command)
            {
                case BCICommand.Prev:
                    // Prev and Next move focus left and right, and SelectNth with the default -1
                    // is ignored by the handler's range check.
                    bixbyChooserHandler.MoveFocus("Left");
                    break;
                case BCICommand.Next:
                    bixbyChooserHandler.MoveFocus("Right");
                    break;
                case BCICommand.SelectNth:
                    bixbyChooserHandler.SetFocus(nth);
                    break;
            }
        }

        /// <summary>
        /// BCI.AllocInstance hands its root view here (null so far); the chooser makes its own layer.
        /// </summary>
        public static ImplBciNUI Alloc(object rootView)
        {
            Logger.Debug($"ImplBciNUI.Alloc");
            return new ImplBciNUI();
        }
    }
}
