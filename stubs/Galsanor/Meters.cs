// Stand-in for the maker's Galsanor.Meters assembly: meter models with small parameter lists,
// holding only what the configurator calls. Not the maker's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galsanor.Meters
{
    public class Channel
    {
        public string Name { get; }

        public Channel(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// One parameter of a model's list. For Galsanor6 the address holds the code and the channel
    /// name, e.g. "104т1"; for Galsanor4 it is the parameter number within its channel.
    /// </summary>
    public class Tag
    {
        public Channel Channel { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }
        public string Default { get; set; }
    }

    public class DataTag : Tag
    {
        public string Value { get; set; }
        public bool Oper { get; set; }
        public string EU { get; set; }
    }

    /// <summary>
    /// A Galsanor6 parameter made of indexed elements, e.g. 031 holding 031н00 and 031н01.
    /// </summary>
    public class DataTag6Container : DataTag
    {
        public DataTag[] tags;
    }

    public abstract class Meter
    {
        readonly string caption;
        readonly Func<Meter, DataTag[]> list;

        public byte Code { get; }
        public int MaxChannels { get; }
        public int MaxGroups { get; }

        protected Meter(string caption, byte code, int maxChannels, int maxGroups, Func<Meter, DataTag[]> list)
        {
            this.caption = caption;
            this.list = list;
            Code = code;
            MaxChannels = maxChannels;
            MaxGroups = maxGroups;
        }

        public override string ToString()
        {
            return caption;
        }

        /// <summary>
        /// A new copy of the model's parameter list, each value set to its default.
        /// </summary>
        public DataTag[] CreateTags()
        {
            return list(this);
        }

        public static Meter FromCode(byte code)
        {
            return All.FirstOrDefault(x => x.Code == code);
        }

        public static Meter FromName(string name)
        {
            return All.FirstOrDefault(x => string.Equals(x.caption, name, StringComparison.OrdinalIgnoreCase));
        }

        static DataTag T(Channel ch, string name, string address, string value, string eu, string description, bool oper = false)
        {
            return new DataTag { Channel = ch, Name = name, Address = address, Default = value, Value = value, EU = eu, Description = description, Oper = oper };
        }

        static DataTag6Container C(Channel ch, string address, string description, params DataTag[] tags)
        {
            return new DataTag6Container { Channel = ch, Name = address, Address = address, Description = description, EU = "", tags = tags };
        }

        /// <summary>
        /// The general channel of every Galsanor4 model, with its consumption scheme СП.
        /// </summary>
        static IEnumerable<DataTag> General4(Channel ch, string scheme)
        {
            yield return T(ch, "ДО", "020", "01-01-26", "", "Дата отсчёта");
            yield return T(ch, "ТО", "021", "00-00-00", "", "Время отсчёта");
            if (scheme != null)
            {
                yield return T(ch, "СП", "031", scheme, "", "Схема потребления");
            }
            yield return T(ch, "СР", "024", "1", "", "Расчётные сутки");
            yield return T(ch, "ТХ", "032", "5", "°C", "Температура холодной воды", true);
        }

        static IEnumerable<DataTag> Tv4(Channel ch, bool scheme)
        {
            if (scheme)
            {
                yield return T(ch, "СП", "031", "01", "", "Схема потребления");
            }
            yield return T(ch, "ВМ", "034", "100", "м3/ч", "Верхний предел расхода", true);
            yield return T(ch, "НМ", "035", "0.5", "м3/ч", "Нижний предел расхода");
        }

        static Func<Meter, DataTag[]> List4(string scheme, int tv, bool tvScheme)
        {
            return m =>
            {
                var tags = General4(new Channel("ОБЩ"), scheme).ToList();
                for (int i = 1; i <= tv; i++)
                {
                    tags.AddRange(Tv4(new Channel("ТВ" + i), tvScheme));
                }
                return tags.ToArray();
            };
        }

        static DataTag[] ListSPE542(Meter m)
        {
            var ch0 = new Channel("0");
            var tags = new List<DataTag>
            {
                T(ch0, "Режим", "008", "0", "", "Режим вторичной обработки"),
                T(ch0, "ДО", "020", "01-01-26", "", "Дата отсчёта"),
                T(ch0, "ТО", "021", "00-00-00", "", "Время отсчёта"),
                C(ch0, "031", "Конфигурация", T(ch0, "031н00", "031н00", "11", "", "Задействованные каналы")),
            };
            for (int i = 1; i <= m.MaxChannels; i++)
            {
                var ch = new Channel("к" + i);
                tags.Add(T(ch, "Кт", "201к" + i, "1", "", "Коэффициент трансформации"));
                tags.Add(T(ch, "Мощность", "210к" + i, "100", "кВт", "Договорная мощность"));
            }
            return tags.ToArray();
        }

        static DataTag[] ListHeat6(Meter m)
        {
            var ch0 = new Channel("0");
            var tags = new List<DataTag>
            {
                T(ch0, "Схема", "003", "1", "", "Схема учёта"),
                T(ch0, "Схема ГВС", "004", "1", "", "Схема учёта ГВС"),
                T(ch0, "Тх", "005", "5", "°C", "Температура холодной воды"),
                T(ch0, "Рх", "006", "0.1", "МПа", "Давление холодной воды"),
                T(ch0, "Тхк", "007", "5", "°C", "Константа температуры"),
                T(ch0, "Режим", "008", "0", "", "Режим вторичной обработки"),
                T(ch0, "Рб", "009", "760", "мм рт.ст.", "Барометрическое давление"),
                T(ch0, "Ра", "010", "0.1", "МПа", "Давление по умолчанию"),
                T(ch0, "ДО", "020", "01-01-26", "", "Дата отсчёта"),
                T(ch0, "ТО", "021", "00-00-00", "", "Время отсчёта"),
                C(ch0, "031", "Конфигурация",
                    T(ch0, "031н00", "031н00", "1100", "", "Задействованные трубопроводы"),
                    T(ch0, "031н01", "031н01", "10", "", "Задействованные потребители")),
                C(ch0, "038", "Дискретные входы",
                    Enumerable.Range(0, 8).Select(i => T(ch0, "038н0" + i, "038н0" + i, "0", "", "Назначение входа " + i)).ToArray()),
            };
            for (int i = 1; i <= m.MaxChannels; i++)
            {
                var ch = new Channel("т" + i);
                var t = ch.Name;
                tags.Add(T(ch, "Датчик", "101" + t, "1", "", "Тип датчика расхода"));
                tags.Add(C(ch, "102" + t, "Датчик давления",
                    T(ch, "Тип", "102н00" + t, "1", "", "Тип датчика давления"),
                    T(ch, "Верх", "102н01" + t, "1.6", "МПа", "Верхний предел давления")));
                tags.Add(T(ch, "Рк", "103" + t, "0.6", "МПа", "Константа давления"));
                tags.Add(T(ch, "Gв", "104" + t, "100", "м3/ч", "Верхний предел расхода"));
                tags.Add(T(ch, "Gн", "105" + t, "0.5", "м3/ч", "Нижний предел расхода"));
                tags.Add(T(ch, "Вес", "108" + t, "10", "л/имп", "Вес импульса"));
                tags.Add(T(ch, "Тк", "110" + t, "70", "°C", "Константа температуры"));
                tags.Add(T(ch, "Gк", "115" + t, "0", "м3/ч", "Константа расхода"));
                tags.Add(T(ch, "Отсечка", "125" + t, "0.01", "м3/ч", "Отсечка самохода"));
            }
            for (int i = 1; i <= m.MaxGroups; i++)
            {
                var ch = new Channel("п" + i);
                var t = ch.Name;
                tags.Add(T(ch, "Трубы", "301" + t, "12", "", "Трубопроводы потребителя"));
                tags.Add(T(ch, "Формула", "305" + t, "0", "", "Формула расчёта тепла"));
            }
            return tags.ToArray();
        }

        public static readonly Galsanor4M SPT941_20 = new Galsanor4M("SPT941_20", 0x41, 1, 1, List4("3", 0, false));
        public static readonly Galsanor4M SPT940 = new Galsanor4M("SPT940", 0x42, 1, 1, List4("0", 0, false));
        public static readonly Galsanor4M SPG742 = new Galsanor4M("SPG742", 0x43, 1, 1, List4("1", 0, false));
        public static readonly Galsanor4M SPG740 = new Galsanor4M("SPG740", 0x44, 1, 1, List4("0", 0, false));
        public static readonly Galsanor4M SPT943rev3 = new Galsanor4M("SPT943rev3", 0x45, 2, 1, List4(null, 2, true));
        public static readonly Galsanor4M SPT944 = new Galsanor4M("SPT944", 0x46, 2, 1, List4("0102", 2, false));
        public static readonly Galsanor6 SPE542 = new Galsanor6("SPE542", 0x61, 2, 1, ListSPE542);
        /// <summary>
        /// Not a real model: a Galsanor6 heat meter with four pipes and two consumers, so that the
        /// Galsanor6 paths have something to run on.
        /// </summary>
        public static readonly Galsanor6 STANDIN_HEAT6 = new Galsanor6("STANDIN_HEAT6", 0x62, 4, 2, ListHeat6);

        public static readonly Meter[] All = { SPT941_20, SPT940, SPG742, SPG740, SPT943rev3, SPT944, SPE542, STANDIN_HEAT6 };
    }

    public class Galsanor4 : Meter
    {
        protected Galsanor4(string caption, byte code, int maxChannels, int maxGroups, Func<Meter, DataTag[]> list)
            : base(caption, code, maxChannels, maxGroups, list) { }
    }

    public class Galsanor4M : Galsanor4
    {
        internal Galsanor4M(string caption, byte code, int maxChannels, int maxGroups, Func<Meter, DataTag[]> list)
            : base(caption, code, maxChannels, maxGroups, list) { }
    }

    public class Galsanor6 : Meter
    {
        internal Galsanor6(string caption, byte code, int maxChannels, int maxGroups, Func<Meter, DataTag[]> list)
            : base(caption, code, maxChannels, maxGroups, list) { }
    }
}
