/*
 * Supplies the child items of a function layer. It parses the layer component's instance ID into a
 * layer type and maps that type's fixed list of function names to CompSourceFunction component
 * IDs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    internal class CompSourceFuncLayerList : ComponentCache
    {
        private CompSourceFuncLayer funcLayerComponent;
        /// <summary>
        /// Each name here must match a CompSourceFunction.Type member, because
        /// CompSourceFunction.FunctionType parses the instance ID back to choose the key index. The
        /// list order becomes the item order.
        /// </summary>
        private static readonly Dictionary<CompSourceFuncLayer.Type, List<string>> FunctionList = new Dictionary<CompSourceFuncLayer.Type, List<string>>() {
            { CompSourceFuncLayer.Type.UHDBD, new List<string>() {
                                               "UHDBDPlayDisc",
                                               "UHDBDDiscMenu",
                                               "UHDBDTitleMenu",
                                               "UHDBDTools",
                                               "UHDBDSettings",
                                               "UHDBDConnectedDevice",
                                               "UHDBDOpenCloseTray",
                                               "UHDBDPower"} },
            { CompSourceFuncLayer.Type.BD,    new List<string>() {
                                               "DiskTray",
                                               "Tools"} },
            { CompSourceFuncLayer.Type.HTS,   new List<string>() {
                                               "Source",
                                               "SoundMode",
                                               "DiskTray",
                                               "Tools"} },
            { CompSourceFuncLayer.Type.STB,   new List<string>() {
                                               "Record"} },
        };

        public CompSourceFuncLayerList(CompSourceFuncLayer component) : base()
        {
            funcLayerComponent = component;
        }

        public override bool GetItems(out string[] items)
        {
            CompSourceFuncLayer.Type layerType =
                CompSourceFuncLayer.FunctionLayerType(funcLayerComponent.InstanceID);


            // A type with no entry, including Unknown from an unparseable instance ID, makes the
            // indexer throw KeyNotFoundException. For HTS this yields four IDs, for Source,
            // SoundMode, DiskTray and Tools in that order.
            items = FunctionList[layerType].Select(function =>
                        Component.ComponentID(CompSourceFunction.CLASS_ID, function)).ToArray();
            return true;
        }
    }
}
