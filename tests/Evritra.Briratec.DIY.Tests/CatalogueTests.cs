using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using Evritra.Briratec.Common;
using Evritra.Briratec.Common.Constants;
using Evritra.Briratec.Entity.Enums;
using Xunit;

namespace Evritra.Briratec.DIY.Tests
{
    /// <summary>
    /// The shipped component catalogue, loaded into CacheHelper as DIYApplication.Init does.
    /// </summary>
    [Collection("Shipped catalogue")]
    public class CatalogueTests
    {
        /// <summary>
        /// Reads the catalogue resource that CommonPath.ComponentSourceFile names into CacheHelper.
        /// Application.GetResourceStream is WPF, so the entry is read from the assembly's .g.resources.
        /// </summary>
        internal static void LoadShippedCatalogue()
        {
            string source = CommonPath.ComponentSourceFile;
            // The key is the path after ";component/", lowercased because WPF stores .g.resources
            // entries under lowercase names. For example, "/Asm;component/Data/Comp.xml" becomes
            // "data/comp.xml".
            string key = source.Substring(source.IndexOf(";component/") + ";component/".Length).ToLowerInvariant();
            var reader = new ResourceReader(typeof(XMLDataHelper).Assembly.GetManifestResourceStream("Evritra.Briratec.DIY.g.resources"));
            // Single throws if the entry is missing or appears twice, so a renamed resource fails
            // here instead of loading an empty catalogue.
            var stream = (Stream)reader.Cast<DictionaryEntry>().Single(e => (string)e.Key == key).Value;

            Dictionary<string, ComponentEntity> components;
            List<ComponentGroup> groups;
            XMLDataHelper.LoadComponentsData(stream, out components, out groups);
            // Both caches are static and shared, so every test reloads them. The collection
            // attribute keeps tests in this collection from running in parallel.
            CacheHelper.ComponentsCache = components;
            CacheHelper.ComponentsGroup = groups;
        }

        [Fact]
        public void CatalogueGivesEveryComponentUnderItsTypeAndEveryGroup()
        {
            LoadShippedCatalogue();

            var names = new[]
            {
                "StartApp", "EmailMessage", "SetTrigerTime", "MircphoneKnock", "DisplayScreen", "Battery",
                "Veriface", "VerifyIsSamePerson", "VerifyFaceFeature", "HasFaceInImage", "UsageMode", "LockDesktopNotification",
                "Sleep", "StandBy", "LockscreenByPassword", "AdjustBrightness", "SetContrast", "SetOverclock", "HighSpeedOfFan",
                "Set3GCard", "SetODD", "SetATM", "HotKeysCall", "LightSensor", "SetLEDBrightness", "ExtractFaceFeatureCode",
                "PlaySound", "AdjustSpeakerVolume", "ChangeMovieModular", "OptimizeForNormalVideo", "OptimizeForMusicVideo",
                "OptimizeForMovieVideo", "OptimizeMovieEffect", "OptimizeNormalMode", "OptimizeMovieMode", "SwitchWallpaper",
                "SendMail", "Outbox", "ShowMessage", "Attention", "SetOpenBrowser", "StartCollectData"
            };
            // Both sides are sorted, so only the set of names is checked, not the order in the
            // catalogue file.
            Assert.Equal(names.OrderBy(n => n), CacheHelper.ComponentsCache.Keys.OrderBy(n => n));
            // Each key must equal its ComponentType name, because lookups are made by
            // ComponentType.ToString(), as the refusal test does.
            Assert.All(CacheHelper.ComponentsCache, c => Assert.Equal(c.Key, c.Value.ComponentType.ToString()));

            var groupNames = CacheHelper.ComponentsGroup.Select(g => g.GroupName).ToList();
            // Group order is checked exactly, not as a set.
            Assert.Equal(new[] { "Triggers", "Conditions", "System", "Multimedia", "Communication" }, groupNames);
            Assert.All(CacheHelper.ComponentsCache.Values, c => Assert.Subset(new HashSet<string>(groupNames), new HashSet<string>(c.ComponentGroup)));
            Assert.All(groupNames, g => Assert.Contains(CacheHelper.ComponentsCache.Values, c => c.ComponentGroup.Contains(g)));

            // every component but the unregistered triggers is written into the script through its Function
            Assert.All(CacheHelper.ComponentsCache.Values.Where(c => c.ElementType != ElementType.Trigger), c => Assert.NotNull(c.Function));
        }

        [Fact]
        public void RetrieveComponentRefusesANameTheCatalogueLacks()
        {
            LoadShippedCatalogue();

            // ConditionReminder is a ComponentType with no catalogue entry. Assert.Throws matches
            // the exact type, so a derived exception would fail.
            Assert.Throws<Exception>(() => CacheHelper.RetrieveComponent(ComponentType.ConditionReminder.ToString()));
        }
    }
}
