using System.Collections.Generic;
using System.Linq;
using Galsanor.Meters;

namespace Configurator.API
{
    /// <summary>
    /// One grid row of a meter's database, made from one tag with its default value.
    /// </summary>
    public class TableRow
    {
        readonly Meter meter;
        public readonly DataTag tag;

        public TableRow(Meter m, DataTag t)
        {
            meter = m;
            tag = t;
        }

        /// <summary>
        /// The values in the order of ControlsInitializer.names4 or names6; the original value
        /// equals the value, so a new row counts as unmodified.
        /// </summary>
        public object[] rowValues(int number)
        {
            if (meter is Galsanor4)
            {
                return new object[] { tag.Channel.Name, tag.Name, tag.Oper, tag.Value, tag.EU, tag.Description, number, tag.Value, tag.Oper, false };
            }
            // As in the tree, the address loses the channel name except on channel "0".
            var parameter = tag.Channel.Name == "0" ? tag.Address : tag.Address.Replace(tag.Channel.Name, "");
            return new object[] { tag.Channel.Name, parameter, tag.Value, tag.EU, tag.Description, number, tag.Value, false };
        }
    }

    public class ConfiguratorAPI
    {
        /// <summary>
        /// The meter's parameters, one array per channel in list order.
        /// </summary>
        public IEnumerable<Tag[]> GetDbTags(Meter m)
        {
            return m.CreateTags().GroupBy(x => x.Channel.Name).Select(x => x.ToArray<Tag>()).ToArray();
        }

        /// <summary>
        /// The tags behind the grid rows, in row order: a container gives its elements.
        /// </summary>
        public DataTag[] GetRowTags(Meter m)
        {
            return GetDbTags(m).SelectMany(x => x).Cast<DataTag>()
                .SelectMany(x => x is DataTag6Container c ? c.tags : new[] { x }).ToArray();
        }

        public TableRow[] GetTableRowsArray(Meter m)
        {
            return GetRowTags(m).Select(x => new TableRow(m, x)).ToArray();
        }
    }
}
