/*
 * Registers twenty-one setting component classes with a version manager. Each is registered under
 * its CLASS_ID with an agent that wraps its Alloc delegate and the same second argument, 2. A
 * rejected registration is logged and the remaining ones still run. It then loads two resource
 * assemblies from the shared library path into the default load context, at most once per Factory
 * instance, and prepares resource settings. Errors in loading or preparing are logged and
 * swallowed, so GetComponents always reports success.
 */
using System;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.Components.Setting;
using System.Runtime.Loader;

namespace Tizen.Tv.App.CoBA.Components
{
    public sealed class Factory : IComponentFactory
    {
        /// <summary>
        /// Set only after both assemblies load without throwing, so a failed attempt is tried again
        /// on the next GetComponents call on this instance.
        /// </summary>
        private bool flagLoadResource = false;

        /// <summary>
        /// cvm is taken by ref but never reassigned here. Each Add is checked on its own, so one
        /// failure does not block the classes after it.
        /// </summary>
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            if(cvm.Add(CompSetting.CLASS_ID, new ComponentAgent(new DelegateFork(CompSetting.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSetting failed");
            }
            if(cvm.Add(CompSettingLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingLayer.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingLayer failed");
            }
            if(cvm.Add(CompSettingAudioLang.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingAudioLang.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingAudioLang failed");
            }
            if(cvm.Add(CompSettingCaption.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingCaption.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingCaption failed");
            }
            if(cvm.Add(CompSettingGameMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingGameMode.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingGameMode failed");
            }
            if(cvm.Add(CompSettingNetwork.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingNetwork.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingNetwork failed");
            }
            if(cvm.Add(CompSettingPictureMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPictureMode.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingPictureMode failed");
            }
            if(cvm.Add(CompSettingPip.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPip.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingPip failed");
            }
            if (cvm.Add(CompSettingSleepTimer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSleepTimer.Alloc), 2)) == false)
            {
                FSLogger.Error("Add Setting.CompSettingSleepTimer failed");
            }
            if(cvm.Add(CompSettingSoundMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSoundMode.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingSoundMode failed");
            }
            if(cvm.Add(CompSettingSoundOutput.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSoundOutput.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingSoundOutput failed");
            }
            if(cvm.Add(CompSettingSubtitle.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSubtitle.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingSubtitle failed");
            }
            if(cvm.Add(CompSettingStoreDemo.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingStoreDemo.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingStoreDemo failed");
            }
            if(cvm.Add(CompSettingMore.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingMore.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingMore failed");
            }
            if(cvm.Add(CompSettingColorTone.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingColorTone.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingColorTone failed");
            }
            if(cvm.Add(CompSettingAudioFormat.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingAudioFormat.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingAudioFormat failed");
            }
            if(cvm.Add(CompSettingEManual.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingEManual.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingEManual failed");
            }
            if(cvm.Add(CompSettingAutoMotion.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingAutoMotion.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingAutoMotion failed");
            }
            if(cvm.Add(CompSettingColorSpace.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingColorSpace.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingColorSpace failed");
            }
            if(cvm.Add(CompSettingContrastEnhancer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingContrastEnhancer.Alloc), 2)) == false) {
                FSLogger.Error("Add Setting.CompSettingContrastEnhancer failed");
            }
            if (cvm.Add(CompSettingPictureSize.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPictureSize.Alloc), 2)) == false)
            {
                FSLogger.Error("Add Setting.CompSettingPictureSize failed");
            }
            // Runs after every registration attempt, including failed ones, and the result is
            // ignored because the method returns true regardless.
            LoadResources();
            return true;
        }

        private void LoadResources()
        {
            // A second GetComponents call on the same instance skips both loads and Prepare.
            if (flagLoadResource)
            {
                FSLogger.Debug("Already loaded");
                return;
            }

            try
            {
                FSLogger.Debug("LoadResources");
                string path = Globals.SHARED_LIB_PATH;

                FSLogger.Debug("Load dll path : " + path);
                // The path is built by plain concatenation, so any directory separator must come
                // from SHARED_LIB_PATH or the file name constant.
                AssemblyLoadContext.Default.LoadFromAssemblyPath(path+Globals.RESOURCE_LOGIC_DLL);

                FSLogger.Debug("Load dll path : " + path);
                // If the first load throws, this load, the flag and Prepare are all skipped, and
                // the catch logs the message.
                AssemblyLoadContext.Default.LoadFromAssemblyPath(path+Globals.TEXT_RESOURCE_DLL);

                // The flag is set before LoadResource, so a later failure in Prepare does not
                // cause the assemblies to load again.
                flagLoadResource = true;
                FSLogger.Debug("resource load done");
                // Prepare runs only after both assemblies have loaded.
                LoadResource();
            }
            catch (Exception e)
            {
                // Only the message is logged and nothing is rethrown, so the caller cannot tell
                // that loading failed.
                FSLogger.Error("Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Catches its own exceptions, so a Prepare failure is logged here and never reaches the
        /// catch in LoadResources.
        /// </summary>
        private void LoadResource()
        {
            try
            {
                ResourceSettingHelper.Prepare();
            }
            catch (Exception e)
            {
                // A failed Prepare is not retried on this instance, because the load flag is
                // already set.
                FSLogger.Error("Exception: " + e.Message);
            }
        }
    }
}
