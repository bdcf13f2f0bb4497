/*
 * Checks that saving the settings sends one byte for the show-players flag, and that the saved
 * options do not share the edited copy.
 */
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 59: settings.</summary>
    [Collection(JobSystems.Collection)]
    public class OptionsTests
    {
        [Fact]
        public void ShowingOtherPlayersIsToldToTheServerAndKeptAsACopy()
        {
            OptionsSystem sys = JobSystems.System<OptionsSystem>();
            // Built from the current options, so only AlterSyncPlayer differs from them.
            OptionData edit = new OptionData(OptionsSystem.Option);
            edit.AlterSyncPlayer = !OptionsSystem.Option.AlterSyncPlayer;
            sys.Save(edit, false, false);
            Assert.Equal(new byte[] { (byte)(edit.AlterSyncPlayer ? 1 : 0) }, JobSystems.SentBytes(4372));

            // The panel's later edits do not reach the saved options.
            bool saved = OptionsSystem.Option.AlterSyncPlayer;
            // If Save had kept edit itself, this would flip the saved value too and the next
            // assert would fail.
            edit.AlterSyncPlayer = !saved;
            Assert.Equal(saved, OptionsSystem.Option.AlterSyncPlayer);
        }
    }
}
