using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace Evritra.Briratec.DIY.Tests
{
    /// <summary>
    /// The action script DIYBusinessManager writes for diagrams of the shipped catalogue's components.
    /// </summary>
    [Collection("Shipped catalogue")]
    public class ActionScriptTests : IDisposable
    {
        /// <summary>
        /// Each test gets a fresh name, since xUnit builds a new instance for each test. Dispose
        /// removes the file, and File.Delete does not throw when no script was written.
        /// </summary>
        private readonly string scriptPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        /// <summary>
        /// A fixed path next to the test binaries, shared by every test; the collection keeps its
        /// tests from running at once.
        /// </summary>
        private readonly string iniPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sdkplatform.ini");

        public ActionScriptTests()
        {
            // Runs before every test, since each test gets its own instance.
            CatalogueTests.LoadShippedCatalogue();
        }

        public void Dispose()
        {
            File.Delete(this.scriptPath);
            File.Delete(this.iniPath);
        }

        private static WorkItemValue Item(string id, string name, int index, SpreadUnitEntitiesBase data, params WorkItemValue[] children)
        {
            return new WorkItemValue { ComponentID = id, ComponentName = name, ConnectorStubIndex = index, EntityData = data, WorkItemList = children.ToList() };
        }

        private XmlDocument Apply(IDIYBusiness business, params WorkItemValue[] items)
        {
            business.ApplyActionScript(items.ToList(), this.scriptPath);
            var document = new XmlDocument();
            document.Load(this.scriptPath);
            return document;
        }

        private static string Statements(XmlDocument script, string method)
        {
            // The name goes into the XPath unescaped, so it must hold no apostrophe. A missing
            // method gives null and fails with NullReferenceException rather than an assertion.
            return script.SelectSingleNode("/def_script/def_class/def_method[@name='" + method + "']/statements").InnerXml;
        }

        /// <summary>
        /// Two items share one component id, so they are two branches of one knock trigger and must
        /// end up as two cases of one handler.
        /// </summary>
        private static WorkItemValue[] KnockDiagram()
        {
            return new[]
            {
                Item("k", "MircphoneKnock", 0, new SpreadUnitEntitiesBase { EntityData = 2 },
                    Item("s", "PlaySound", 0, new SpreadUnitEntitiesBase { EntityData = "knock.wav" })),
                Item("k", "MircphoneKnock", 1, new SpreadUnitEntitiesBase { EntityData = 3 },
                    Item("p", "LockscreenByPassword", 0, new LockscreenByPasswordEntity { Password = "pw", ShowPassWord = false }))
            };
        }

        [Fact]
        public void TriggerRegistersItsHandlerWhichCallsBothConnectedActions()
        {
            var mail = new SendMailEntity { MailToAddr = "a@b.c", MailSubject = "Hi", MailContent = "Lid opened" };
            // LED1 = 1 and LED3 = 2 become 1,0,2,0,0,0: six slots, with unset ones as 0.
            var led = new SetLEDBrightnessEntity { LED1 = 1, LED3 = 2 };

            var script = this.Apply(new DIYBusinessManager(), Item("d", "DisplayScreen", 0, new SpreadUnitEntitiesBase { EntityData = 0 },
                Item("m", "SendMail", 0, mail), Item("l", "SetLEDBrightness", 0, led)));

            Assert.Equal(new[] { "Evritra.RIC", "Evritra.Sample" }, script.SelectNodes("/def_script/reference/@name").Cast<XmlNode>().Select(n => n.Value));
            Assert.Equal(new[] { "Evritra.RIC.RICLibrary", "Evritra.Sample.SampleLibrary" }, script.SelectNodes("//def_init/init_library/@name").Cast<XmlNode>().Select(n => n.Value));
            Assert.Equal("<function name=\"Evritra.RIC.RICLibrary.RegisterLidAction\"><para>RegisterLidActionHandler</para></function>", Statements(script, "Start"));
            Assert.Equal("<def_para type=\"int\" name=\"lidAction\" />", script.SelectSingleNode("//def_method[@name='RegisterLidActionHandler']/def_para").OuterXml);
            // Without an auto attachment, the fourth SendMail argument is an empty literal.
            Assert.Equal("<if><case><para>lidAction == (int)Evritra.RIC.LidAction.LID_OPEN</para><statements>"
                + "<function name=\"Evritra.Sample.SampleLibrary.SendMail\"><para>\"a@b.c\"</para><para>\"Hi\"</para><para>\"Lid opened\"</para><para>\"\"</para></function>"
                + "<function name=\"Evritra.RIC.RICLibrary.SetLEDBrightness\"><para><array type=\"int\"><para>1,0,2,0,0,0</para></array></para></function>"
                + "</statements></case></if>", Statements(script, "RegisterLidActionHandler"));
        }

        [Fact]
        public void BatteryRangeBecomesACaseGuardedByTheBatteryVariable()
        {
            var script = this.Apply(new DIYBusinessManager(), Item("b", "Battery", 0, new BatteryEntity { LowerValue = 0, UpperValue = 20 },
                Item("a", "AdjustBrightness", 0, new SpreadUnitEntitiesBase { EntityData = false })));

            // The handler variable starts at 0. The case returns while it is 1 and otherwise sets
            // it to 1, so the action runs on the first matching reading only.
            Assert.Equal("<def_variable type=\"int\" name=\"m_RegisterBatteryHandlerVar1\" prefix=\"static\"><para>0</para></def_variable>", script.SelectSingleNode("//def_variable").OuterXml);
            var range = script.SelectSingleNode("//def_method[@name='RegisterBatteryHandler']/statements/if/case");
            // Both bounds are inclusive: 0 and 20 both match.
            Assert.Equal("batteryPercent>=0 && batteryPercent<=20", range.SelectSingleNode("para").InnerText);
            Assert.Equal("<if><case><para>m_RegisterBatteryHandlerVar1 == 1</para><statements><return /></statements></case></if>"
                + "<set_variable name=\"m_RegisterBatteryHandlerVar1\"><para>1</para></set_variable>"
                + "<function name=\"Evritra.EnergyManagement.EnergyManagementLibrary.AdjustBrightness\"><para>false</para></function>", range.SelectSingleNode("statements").InnerXml);
        }

        [Fact]
        public void KnockTriggerWritesOneCasePerBranch()
        {
            var script = this.Apply(new DIYBusinessManager(), KnockDiagram());

            Assert.Equal("<function name=\"Evritra.RIC.RICLibrary.RegisterRAPEvent\"><para>RegisterRAPEventHandler</para></function>", Statements(script, "Start"));
            Assert.Equal("<if>"
                + "<case><para>rapEvent == (int)Evritra.RIC.RAP_Indeify_Event.RAP_TWO</para><statements><function name=\"Evritra.Sample.SampleLibrary.PlaySound\"><para>\"knock.wav\"</para></function></statements></case>"
                + "<case><para>rapEvent == (int)Evritra.RIC.RAP_Indeify_Event.RAP_THREE</para><statements><function name=\"Evritra.Sample.SampleLibrary.LockScreenByPassword\"><para>\"pw\"</para><para>false</para></function></statements></case>"
                + "</if>", Statements(script, "RegisterRAPEventHandler"));
        }

        [Fact]
        public void TriggerTimeSetByDayRegistersTheEverydayTimer()
        {
            var script = this.Apply(new DIYBusinessManager(), Item("t", "SetTrigerTime", 0, new SetTriggerTimeEntity { Sort = 1, Time = TimeSpan.Zero },
                Item("v", "AdjustSpeakerVolume", 0, new SpreadUnitEntitiesBase { EntityData = true })));

            // Time zero gives 0 and 0 as the first two SetTrigerTime arguments.
            Assert.Equal("<function name=\"Evritra.Sample.SampleLibrary.RegisterTrigerEverydayTime\"><para>RegisterTrigerEverydayTimeHandler</para></function>"
                + "<function name=\"Evritra.Sample.SampleLibrary.SetTrigerTime\"><para>0</para><para>0</para><para>false</para></function>", Statements(script, "Start"));
            Assert.Equal("<function name=\"Evritra.OnekeyTheater.OnekeyTheaterLibrary.AdjustSpeakerVolume\"><para>true</para></function>", Statements(script, "RegisterTrigerEverydayTimeHandler"));
        }

        [Fact]
        public void LoginErrorTriggerWritesItsIniAndMailsThePhotoFromStart()
        {
            var mail = new SendMailEntity { MailToAddr = "a@b.c", MailSubject = "Login", MailContent = "Failed", IsAutoAttachment = true };

            var script = this.Apply(new DIYBusinessManager(), Item("e", "EmailMessage", 0, new SpreadUnitEntitiesBase { EntityData = 3 },
                Item("o", "Outbox", 0, new SpreadUnitEntitiesBase { EntityData = @"C:\photos" }, Item("m", "SendMail", 0, mail))));

            // errtimes takes the EmailMessage value 3; lines end in CRLF with no final newline.
            Assert.Equal("[logoninfo]\r\nerrtimes=3\r\nexepath=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logonapp.bat"), File.ReadAllText(this.iniPath));
            // With IsAutoAttachment, the attachment argument is an AutoPhoto call on the Outbox
            // folder, and C:\photos is written with its backslash doubled.
            Assert.Equal("<function name=\"Evritra.Sample.SampleLibrary.SendMail\"><para>\"a@b.c\"</para><para>\"Login\"</para><para>\"Failed\"</para>"
                + "<para><function name=\"Evritra.Sample.SampleLibrary.AutoPhoto\"><para>\"C:\\\\photos\"</para></function></para></function>"
                + "<function name=\"HostSupport.StopApp\" />", Statements(script, "Start"));
        }

        [Fact]
        public void StandByCarriesItsMinutesInSeconds()
        {
            var script = this.Apply(new DIYBusinessManager(), Item("d", "DisplayScreen", 1, new SpreadUnitEntitiesBase { EntityData = 1 },
                Item("s", "StandBy", 0, new SleepEntity { Second = 5 })));

            // Second = 5 gives 300, the value times 60.
            Assert.Equal("<function name=\"Evritra.EnergyManagement.EnergyManagementLibrary.StandBy\"><para>300</para></function>",
                script.SelectSingleNode("//statements/if/case/statements").InnerXml);
        }

        [Fact]
        public void FaceCheckAfterStartKeepsPhotoPathsAndMailTextInsideTheirLiterals()
        {
            var person = new VerifyIsSamePersonEntity { ValidateResult = true, IsAutoAttachment = true, FirstPersonPhoto = @"C:\a&b.jpg", SecondPersonPhoto = @"C:\c.jpg" };
            var mail = new SendMailEntity { MailToAddr = "a@b.c", MailSubject = "Say \"hi\"", MailContent = "WallPaperSWOrder" };

            var script = this.Apply(new DIYBusinessManager(), Item("s", "StartApp", 0, null,
                Item("p", "VerifyIsSamePerson", 0, person, Item("m", "SendMail", 0, mail))));

            // InnerText undoes the XML escape, so the & stays as written and only the backslash is
            // doubled.
            Assert.Equal("\"C:\\\\a&b.jpg\"", script.SelectSingleNode("//case/para/function/para").InnerText);
            // Inner quotes get a backslash: Say "hi" becomes "Say \"hi\"".
            Assert.Equal(new[] { "\"a@b.c\"", "\"Say \\\"hi\\\"\"", "\"WallPaperSWOrder\"", "\"\"" },
                script.SelectNodes("//case/statements/function/para").Cast<XmlNode>().Select(n => n.InnerText));
        }

        [Fact]
        public void SecondScriptOfOneManagerMatchesAFreshOne()
        {
            var battery = Item("b", "Battery", 0, new BatteryEntity { LowerValue = 0, UpperValue = 20 },
                Item("a", "AdjustBrightness", 0, new SpreadUnitEntitiesBase { EntityData = false }));
            var business = new DIYBusinessManager();
            this.Apply(business, Item("s", "StartApp", 0, null, Item("v", "AdjustSpeakerVolume", 0, new SpreadUnitEntitiesBase { EntityData = true })), battery);

            // Nothing from the first script may carry over into the second.
            Assert.Equal(this.Apply(new DIYBusinessManager(), battery).OuterXml, this.Apply(business, battery).OuterXml);
        }

        [Fact]
        public void EmptyDiagramWritesNothing()
        {
            new DIYBusinessManager().ApplyActionScript(new List<WorkItemValue>(), this.scriptPath);

            // An empty diagram writes no file at all, not even an empty script.
            Assert.False(File.Exists(this.scriptPath));
        }
    }
}
