using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Utilities;
using Xunit;

namespace Evritra.Briratec.DIY.Tests
{
    /// <summary>
    /// Undo and redo of an option change recorded as the panels record it.
    /// </summary>
    public class HistoryTests
    {
        [Fact]
        public void UndoAndRedoReplayARecordedOptionChange()
        {
            // HistoryManager is static, so stacks left by other tests are cleared before
            // recording.
            HistoryManager.Clear();
            SendMailEntity entity = new SendMailEntity { MailSubject = "old" };
            IActionCommand command = new CommonExtentionCommand { Entity = entity, FieldName = "MailSubject", BeforeValue = "old", AfterValue = "new" };
            // Applied here and then recorded, as the panels do, so Undo has a change to revert.
            command.Execute();
            HistoryManager.RegisterCommand(command);

            HistoryManager.Undo();
            Assert.Equal("old", entity.MailSubject);
            HistoryManager.Redo();
            Assert.Equal("new", entity.MailSubject);

            // a new edit drops what was undone
            HistoryManager.Undo();
            // Registering after an undo empties the redo side, so the following Redo leaves
            // MailSubject at "old".
            HistoryManager.RegisterCommand(new CommonExtentionCommand { Entity = entity, FieldName = "EntityData", BeforeValue = 0, AfterValue = 1 });
            HistoryManager.Redo();
            Assert.Equal("old", entity.MailSubject);
        }

        [Fact]
        public void ChangeFromNoValueIsAppliedAndUndone()
        {
            SendMailEntity entity = new SendMailEntity { MailSubject = null };
            // A null BeforeValue must be written back as null by Undo, not skipped.
            IActionCommand command = new CommonExtentionCommand { Entity = entity, FieldName = "MailSubject", BeforeValue = null, AfterValue = "new" };

            command.Execute();
            Assert.Equal("new", entity.MailSubject);
            command.Undo();
            Assert.Null(entity.MailSubject);
        }
    }
}
