/*
 * Works out which tags of a meter to disable from the current values of certain controlling tags
 * and from channel mask tags. GetTagsToDisbale is the entry point: every meter that is not
 * Galsanor4 goes through DisableUnservicedX6, and Galsanor4 goes through DisableUnservicedX4,
 * which returns an empty list. The X6 path reads the static lookup tables. It matches tags by
 * their channel-stripped code (Code) and by the channel names that GetChannelsToBeReadonly builds
 * from a mask. No tag or table is changed: the result depends only on the arguments and the static
 * tables.
 */
using System.Collections.Generic;
using System.Linq;
using Galsanor.Meters;
using System.Windows.Forms;

namespace Configurator
{
    public static class TagsDependencies
    {
        /*
        *   Установка необходимых для связанной работы тегов по названию тега и значению в коде.
        */
        private static Dictionary<string, string[]> descTags4 = new Dictionary<string, string[]>
        {
        };

        /// <summary>
        /// Each outer key is the code of a controlling tag, each inner key is one of its trimmed
        /// values, and each array lists the codes disabled in the same channel. For example, "101"
        /// with value "3" disables "104" and "105". A value with no inner key disables nothing, as
        /// with "102н00" set to anything other than "0".
        /// </summary>
        private static Dictionary<string, Dictionary<string, string[]>> hideParamTags6 = new Dictionary<string, Dictionary<string, string[]>>
        {
              { "003", new Dictionary<string,string[]>{ { "0", new[] { "005", "006", "007", "009", "010" } },
                                                        { "1", new[] { "005", "006", "007"} },
                                                        { "2", new[] { "005", "006", "007", "009", "010" } },
                                                        { "3", new[] { "005", "007", "009", "010" } },
                                                        { "4", new[] { "006", "009", "010" } }, }},
              { "004", new Dictionary<string,string[]>{ { "0", new[] { "005", "006", "007", "009", "010" } },
                                                        { "1", new[] { "005", "006", "007"} },
                                                        { "2", new[] { "005", "006", "007", "009", "010" } },
                                                        { "3", new[] { "005", "007", "009", "010" } },
                                                        { "4", new[] { "006", "009", "010" } }, }},
              { "101", new Dictionary<string,string[]>{ { "0", new[] { "104", "105", "125" } },
                                                        { "1", new[] { "125" } },
                                                        { "2", new[] { "125" } },
                                                        { "3", new[] { "104", "105" } }, }},
              { "102н00", new Dictionary<string,string[]>{ { "0", new[] { "102", "103", "108", "110", "115" } }, }},
        };
        private static Dictionary<string, int> expandTagsX6 = new Dictionary<string, int>
        {
            { "038н00", 8 },
        };
        /// <summary>
        /// Each key is the address of a mask tag and each value is the channel name prefix. Per
        /// DisableUnservicedX6, "т" masks run to MaxChannels and "п" masks to MaxGroups.
        /// </summary>
        private static Dictionary<string, string> hideChannelX6 = new Dictionary<string, string>()
        {
            { "031н00", "т" },
            { "031н01", "п" },
        };
        private static string[] DiagnosticsTagsX6 = new[]{ "013", "045", "046", "047", "048", "049"};
        private static string[] SpecialTagsX6 = new[]{
                "008",//Режим вторички 
            };
        private static Dictionary<DataTag, DataTag[]> tags6;
        private static Dictionary<DataTag, DataTag[]> tags4;
        /// <summary>
        /// Pads the mask with '0' up to maxLength and names the channels at the '0' positions. For
        /// example, "10", "п", 3 becomes "100" and gives {"п2", "п3"}. A null mask starts as "0".
        /// </summary>
        private static string[] GetChannelsToBeReadonly(string mask, string chName, int maxLength)
        {
            while (mask is null || mask.Length < maxLength)
            {
                mask += '0';
            }
            return mask.Select((x, i) => (i, x)).Where(x => x.x == '0').Select(x => x.i + 1).Select(x => chName + x.ToString()).ToArray();
        }
        /// <summary>
        /// Digits 1, 3 and 4 pick shorter lists, and any other digit keeps all five codes. Codes
        /// are formatted with three digits, so 5 becomes "005". The lists match the "003" and "004"
        /// entries of hideParamTags6.
        /// </summary>
        private static string[] ClosedDeviceCongfig(int digit)
        {
            var codes = new[] { 5, 6, 7, 9, 10 };
            switch(digit)
            {
                case 1:
                    codes = new[] { 5, 6, 7};
                    break;
                case 3:
                    codes = new[] { 5, 7, 9, 10 };
                    break;
                case 4:
                    codes = new[] { 6, 9, 10 };
                    break;
            }
            return codes.Select(x => x.ToString("000")).ToArray();
        }
        /// <summary>
        /// Digits 1 and 2 keep only 125, 3 gives 104 and 105, and anything else gives all three.
        /// Each code gets "т" and the channel number, so digit 3 with numT 2 gives {"104т2",
        /// "105т2"}.
        /// </summary>
        private static string[] ClosedTplns(int digit, int numT)
        {
            var codes = new[] { 104, 105, 125 };
            switch (digit)
            {
                case 1:
                case 2:
                    codes = new[] { 125 };
                    break;
                case 3:
                    codes = new[] { 104, 105 };
                    break;
            }
            return codes.Select(x => x.ToString("000") + "т" + numT.ToString()).ToArray();
        }
        /// <summary>
        /// The code of a Galsanor6 tag: its address without the channel name, except on channel
        /// "0". For example, "104т2" on "т2" gives "104".
        /// </summary>
        private static string Code(DataTag tag)
        {
            return tag.Channel.Name == "0" ? tag.Address : tag.Address.Replace(tag.Channel.Name, "");
        }
        /// <summary>
        /// A controlling tag whose value is a key of its hideParamTags6 entry disables the listed
        /// codes in its own channel; a listed code that names a container, such as "102", covers
        /// its elements "102н..". The controlling tag itself stays enabled. The masks of
        /// hideChannelX6 close channels, and every tag of a closed channel is disabled.
        /// </summary>
        private static List<DataTag> DisableUnservicedX6(Meter m, DataTag[] allTags, DataGridView dataGridViewTable, bool showAll)
        {
            var diabledTags = new List<DataTag>();
            foreach (var tag in allTags)
            {
                // Skips a tag whose value is null, whose code is not a controlling code, or whose
                // trimmed value has no entry. Trimming lets " 3" match "3".
                if (tag.Value == null || !hideParamTags6.TryGetValue(Code(tag), out var byValue) || !byValue.TryGetValue(tag.Value.Trim(), out var codes))
                {
                    continue;
                }
                diabledTags.AddRange(allTags.Where(x => x != tag && x.Channel.Name == tag.Channel.Name
                    && codes.Any(c => Code(x) == c || Code(x).StartsWith(c + "н"))));
            }
            foreach (var mask in hideChannelX6)
            {
                // The mask tag is found by exact address. Without it, no channel is closed for
                // that mask. A null mask value is padded to all zeros, which closes every channel
                // up to the limit.
                var maskTag = allTags.FirstOrDefault(x => x.Address == mask.Key);
                if (maskTag == null)
                {
                    continue;
                }
                var closed = GetChannelsToBeReadonly(maskTag.Value, mask.Value, mask.Value == "т" ? m.MaxChannels : m.MaxGroups);
                diabledTags.AddRange(allTags.Where(x => closed.Contains(x.Channel.Name)));
            }
            // A tag hit by more than one rule is listed once, by DataTag equality.
            return diabledTags.Distinct().ToList();
        }
        /// <summary>
        /// Always returns a new empty list, so no Galsanor4 tag is disabled.
        /// </summary>
        private static List<DataTag> DisableUnservicedX4(Meter m, DataTag[] allTags, DataGridView dataGridViewTable, bool showAll)
        {
            var diabledTags = new List<DataTag>();
            return diabledTags;
        }
        //Возвращает список параметров, которые необходимо заблокировать.
        public static List<DataTag> GetTagsToDisbale(Meter m, DataTag[] allTags, DataGridView dataGridViewTable, bool showAll)
        {
            // Every meter that is not Galsanor4 takes the X6 path.
            if (!(m is Galsanor4))
            {
                return DisableUnservicedX6(m, allTags, dataGridViewTable, showAll);
            }
            return DisableUnservicedX4(m, allTags, dataGridViewTable, showAll);
        }

    }

}
