/*
 * Checks how the proxy turns the Android host's raw strings into sources, chumly groups and the
 * main command. Each test resets with Play.Fresh, sets the one host method it needs and calls the
 * shared InteropServicesProxy.Instance. Records are split by '|' and fields by ';', and the
 * asserts fix field order, filters, group order and what comes back for empty or short data.
 */
using System.Collections.Generic;
using CalmeZo.Daos.InteropServices;
using CalmeZo.Models;
using Xunit;

namespace CalmeZo.Tests
{
    /// <summary>
    /// The rules of the host's data, through the proxy and the Android host.
    /// </summary>
    public class InteropServicesTests
    {
        /// <summary>
        /// Play.Fresh runs first so that each call starts again, with only the value set here.
        /// </summary>
        private static IInteropServices Services(string method, string value)
        {
            Play.Fresh();
            Android.InteropService.Set(method, value);
            return InteropServicesProxy.Instance;
        }

        [Fact]
        public void SourcesSplitRecordsAndCinemaDropsSbsAndPmo()
        {
            // Video records are image;title;file; the first field lands in Firgure and the third
            // in File.
            IInteropServices services = Services("getVideos", "a.png;One;x/SBS_1.mp4|b.png;Two;PMO_2.mp4|c.png;Three;3.mp4");
            List<SourceInfo> videos = services.getSources(SourceType.Video);
            Assert.Equal(new[] { "One", "Two", "Three" }, videos.ConvertAll(s => s.Title));
            Assert.Equal("a.png", videos[0].Firgure);
            Assert.Equal("x/SBS_1.mp4", videos[0].File);
            // The cinema list drops files whose name starts with SBS_ or PMO_, even under a folder
            // such as x/.
            Assert.Equal(new[] { "3.mp4" }, services.getSources(SourceType.Cenima).ConvertAll(s => s.File));
            // An unknown type gives null, while LocalVideo and Game give empty lists.
            Assert.Null(services.getSources((SourceType)9));
            Assert.Empty(services.getSources(SourceType.LocalVideo));
            Assert.Empty(services.getSources(SourceType.Game));
        }

        [Fact]
        public void ChumlyGroupsGatherRecordsByGroup()
        {
            // Groups keep first-seen order and take the scene of their first record, so group 6
            // gets s6, not other.
            IInteropServices services = Services("getActviation", "a;ERI;9;0;6;s6|b;UMI;10;1;6;other|c;CN;18;true;9;s9");
            ChumlyGroupInfo[] groups = services.getChumlyGroups();
            Assert.Equal(2, groups.Length);
            Assert.Equal(6, groups[0].groupId);
            Assert.Equal("s6", groups[0].sceneAssetBundle);
            Assert.Equal(new[] { "ERI", "UMI" }, System.Array.ConvertAll(groups[0].children, c => c.name));
            Assert.True(groups[0].children[1].isGroup);
            Assert.Equal(10, groups[0].children[1].markerId);
            // Only the flag 1 marks a group entry; the text true in CN's record does not.
            Assert.False(groups[1].children[0].isGroup);
            // The group entry UMI is left out, so only ERI remains.
            Assert.Single(groups[0].childrenWithoutGroup());
        }

        [Fact]
        public void ChumlyGroupsRefuseShortRecordsAndAnswerNoneForNoData()
        {
            // A record with five fields lacks the scene field and throws, while an empty answer
            // gives no groups.
            Assert.ThrowsAny<System.IndexOutOfRangeException>(() => Services("getActviation", "a;ERI;9;0;6").getChumlyGroups());
            Assert.Empty(Services("getActviation", "").getChumlyGroups());
        }

        [Fact]
        public void MainDomainCommandIsNullWithoutHostCommand()
        {
            // An empty command is null; otherwise the three '|' fields fill MainCommand,
            // SubCommand and Body.
            Assert.Null(Services("getCommandStr", "").getMainDomainCommand());
            MainDomainCommand command = Services("getCommandStr", "VIDEO|x|/sd/PMO_a.mp4").getMainDomainCommand();
            Assert.Equal("VIDEO", command.MainCommand);
            Assert.Equal("x", command.SubCommand);
            Assert.Equal("/sd/PMO_a.mp4", command.Body);
        }
    }
}
