using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Evritra.Briratec.Common.Constants;
using Evritra.Briratec.DeskTop.Common.Utilities;
using Evritra.Briratec.Entity;
using Xunit;

namespace Evritra.Briratec.DIY.Tests
{
    /// <summary>
    /// Saving a project file and opening it again.
    /// </summary>
    public class ProjectFileTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own folder and saved files
        /// never collide.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly List<string> stagedFiles = new List<string>();

        public ProjectFileTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
            // Staged files live in CommonPath.TempFilePath, outside the folder, so they are
            // deleted one by one. File.Delete does not throw for a file that was never created.
            this.stagedFiles.ForEach(File.Delete);
        }

        private static WorkItemValue Item(string id, string name, int index, SpreadUnitEntitiesBase data, params WorkItemValue[] children)
        {
            // Fractional positions reveal lost decimals after loading; 12.5 and 340.75 are exact
            // in binary, so Assert.Equal can compare them exactly.
            return new WorkItemValue { ComponentID = id, ComponentName = name, Left = 12.5, Top = 340.75, ConnectorStubIndex = index, EntityData = data, WorkItemList = children.ToList() };
        }

        private List<WorkItemValue> SaveAndLoad(List<WorkItemValue> items)
        {
            string path = Path.Combine(this.folder, "diagram.project");
            XMLDataHelper.SaveUserWorkaroundXML(items, path);
            return XMLDataHelper.LoadUserWorkaroundXML(path);
        }

        [Fact]
        public void SavedDiagramLoadsBackWithItsTreeAndEntities()
        {
            var mail = new SendMailEntity { MailToAddr = "a@b.c", MailSubject = "Hi", MailContent = "Body", AttchmentLocation = string.Empty, IsAutoAttachment = true };
            var led = new SetLEDBrightnessEntity { LED1 = 1, LED6 = 2 };
            var items = new List<WorkItemValue>
            {
                Item("h", "UsageMode", 2, new SpreadUnitEntitiesBase { EntityData = 2 },
                    Item("m", "SendMail", 0, mail, Item("l", "SetLEDBrightness", 0, led))),
                Item("e", "StartEMC", -1, null)
            };

            var loaded = this.SaveAndLoad(items);

            Assert.Equal(new[] { "h", "e" }, loaded.Select(i => i.ComponentID));
            var head = loaded[0];
            Assert.Equal("UsageMode", head.ComponentName);
            Assert.Equal(12.5, head.Left);
            Assert.Equal(340.75, head.Top);
            Assert.Equal(2, head.ConnectorStubIndex);
            Assert.Equal(2, head.EntityData.EntityData);
            var loadedMail = Assert.IsType<SendMailEntity>(Assert.Single(head.WorkItemList).EntityData);
            Assert.Equal(new object[] { "a@b.c", "Hi", "Body", string.Empty, true },
                new object[] { loadedMail.MailToAddr, loadedMail.MailSubject, loadedMail.MailContent, loadedMail.AttchmentLocation, loadedMail.IsAutoAttachment });
            var ledItem = Assert.Single(head.WorkItemList[0].WorkItemList);
            Assert.Equal("l", ledItem.ComponentID);
            var loadedLed = Assert.IsType<SetLEDBrightnessEntity>(ledItem.EntityData);
            // LED2 to LED5 are never set and must load back as 0.
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 2 }, new[] { loadedLed.LED1, loadedLed.LED2, loadedLed.LED3, loadedLed.LED4, loadedLed.LED5, loadedLed.LED6 });
            Assert.Null(loaded[1].EntityData);
            Assert.Equal(-1, loaded[1].ConnectorStubIndex);
        }

        [Fact]
        public void AttachmentsAreStagedInTempFilePathOnSaveAndPointedThereOnLoad()
        {
            // A Guid in each name keeps staged files in the shared TempFilePath apart across tests
            // and runs.
            string[] names = new[] { "mail", "message", "wallpaper" }.Select(n => n + Guid.NewGuid() + ".txt").ToArray();
            string[] sources = names.Select(n => Path.Combine(this.folder, n)).ToArray();
            string[] staged = names.Select(n => Path.Combine(CommonPath.TempFilePath, n)).ToArray();
            this.stagedFiles.AddRange(staged);
            foreach (string source in sources)
            {
                // Each file holds its own source path, so the staged copies can be traced back to
                // their sources.
                File.WriteAllText(source, source);
            }
            var items = new List<WorkItemValue>
            {
                Item("m", "SendMail", 0, new SendMailEntity { AttchmentLocation = sources[0] },
                    Item("s", "ShowMessage", 0, new ShowMessageEntity { BackGroundPicture = sources[1] })),
                Item("w", "SwitchWallpaper", 0, new SwitchWallpaperEnity { Sort = 2, ImageFilePath = sources[2] })
            };

            var files = new List<FileInfo>();
            // Each attachment is copied into TempFilePath and added to files in tree order: the
            // mail, then its child message, then the wallpaper.
            WorkspaceHelper.SaveWorkItemAttachment(items, files);
            var loaded = this.SaveAndLoad(items);
            // Run after loading, this points the entity paths at the staged copies instead of the
            // sources.
            WorkspaceHelper.UpdateWorkItemAttachment(loaded);

            Assert.Equal(staged, files.Select(f => f.FullName));
            Assert.Equal(sources, staged.Select(File.ReadAllText));
            Assert.Equal(staged[0], ((SendMailEntity)loaded[0].EntityData).AttchmentLocation);
            Assert.Equal(staged[1], ((ShowMessageEntity)loaded[0].WorkItemList[0].EntityData).BackGroundPicture);
            Assert.Equal(staged[2], ((SwitchWallpaperEnity)loaded[1].EntityData).ImageFilePath);
        }

        [Fact]
        public void PositionsLoadBackUnderACommaDecimalCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so positions must be written and read
            // culture-invariantly to come back as 12.5 and 340.75.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var loaded = this.SaveAndLoad(new List<WorkItemValue> { Item("e", "StartEMC", -1, null) });

                Assert.Equal(new[] { 12.5, 340.75 }, new[] { loaded[0].Left, loaded[0].Top });
            }
            finally
            {
                // CurrentCulture is set per thread, so it is restored to keep later tests on this
                // thread unaffected.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ProjectFileWhoseDataIsNotAnEntityIsRefused()
        {
            string path = Path.Combine(this.folder, "broken.project");
            // Data holds the entity as the hex of its binary serialisation, with no dashes, as
            // built below.
            string item = "<Items><Item ID=\"a\" Name=\"SendMail\" Top=\"0\" Left=\"0\" Data=\"{0}\" Index=\"0\" /></Items>";
            // "ZZ" is not hex, so decoding fails before any deserialisation.
            File.WriteAllText(path, string.Format(item, "ZZ"));

            Assert.Throws<FormatException>(() => XMLDataHelper.LoadUserWorkaroundXML(path));

            // This is valid hex of a serialised ArrayList, so it decodes, but the result is not an
            // entity.
            File.WriteAllText(path, string.Format(item, BitConverter.ToString(EntityHelper.BinarySerialize(new ArrayList { 1 })).Replace("-", string.Empty)));

            Assert.Throws<SerializationException>(() => XMLDataHelper.LoadUserWorkaroundXML(path));
        }

        [Fact]
        public void SoftwareNameWithCharactersAFileNameCannotHoldIsInvalid()
        {
            // Spaces and digits are accepted; "/", ":" and "?" are rejected.
            Assert.True(RegexHelper.IsValidSoftwareName("My project 1"));
            Assert.False(RegexHelper.IsValidSoftwareName("a/b"));
            Assert.False(RegexHelper.IsValidSoftwareName("a:b"));
            Assert.False(RegexHelper.IsValidSoftwareName("a?b"));
        }
    }
}
