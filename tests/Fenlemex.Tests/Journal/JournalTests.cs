/*
 * Checks that a datagram sent through the shared ComponentFixture produces exactly one new entry
 * in each of two journal outputs, Journaling.Sent and JournalTransport.Sent, with the expected
 * text and primary object name. Each test hands AssertBothJournal a send action. The helper counts
 * both outputs first, runs the action, and waits until both have grown. It then inspects only the
 * entries past those counts, so entries left by earlier tests in the collection are ignored.
 */
using System;
using System.Linq;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Common.Objects;
using TORLEVO.Enterprise.Common.Journal;
using Xunit;
using F = Fenlemex.Tests.ComponentFixture;

namespace Fenlemex.Tests.Journal
{
    /// <summary>Datagrams in, entries out of both journals (003/004 and 009/010).</summary>
    [Collection("Component")]
    public class JournalTests
    {
        private readonly ComponentFixture _fixture;

        public JournalTests(ComponentFixture fixture)
        {
            _fixture = fixture;
            // xUnit creates a new instance for every test, so Settle runs before each test here.
            _fixture.Settle();
        }

        [Fact]
        public void LFLocatedJournalsFormat1InBothJournals()
        {
            AssertBothJournal(() => F.Send(F.PortA, F.MacA, "000000", "LF", F.LFID, F.JournalTagID),
                "LF", "Fenlemex Tag 'Journal Tag' has been located by 'LF'.");
        }

        [Fact]
        public void ButtonJournalsFormat2InBothJournals()
        {
            AssertBothJournal(() => F.Send(F.PortA, F.MacA, F.IRAddress, "Button2", "000000", F.JournalTagID),
                "Journal Tag", "'Button2' pressed on Fenlemex Tag 'Journal Tag'.  Detected by 'IR'.");
        }

        private void AssertBothJournal(Action send, string primaryObjectName, string text)
        {
            int ccure = Journaling.Sent.Length, victor = JournalTransport.Sent.Length;
            DateTime start = DateTime.Now;
            send();

            Assert.True(F.WaitFor(() => Journaling.Sent.Length > ccure && JournalTransport.Sent.Length > victor), "no journal entry");
            // Assert.Single also fails when the datagram produces two Journaling entries, not only
            // when it produces none.
            Journaling entry = Assert.Single(Journaling.Sent.Skip(ccure));
            Assert.Equal(new object[] { text, primaryObjectName }, new object[] { entry.Text, entry.PrimaryObjectName });
            // The entry's time must fall between the moment before sending and now, so an entry
            // older than this send fails.
            Assert.InRange(entry.MessageDateTime, start, DateTime.Now);
            JournalTransport transport = Assert.Single(JournalTransport.Sent.Skip(victor));
            Assert.Equal(new object[] { text, primaryObjectName }, new object[] { transport.Text, transport.PrimaryObjectName });
            // Only the JournalTransport entry carries a persist option, and it must be the
            // journal-message notification type.
            Assert.Equal(NotificationType.NotificationJournalMessage, transport.PersistOption);
        }
    }
}
