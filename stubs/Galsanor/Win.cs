// Stand-in for the maker's Galsanor.Comms.Win modem list: one modem, whose calls reach a meter
// stand-in on this machine (see ModemConnection). Not the maker's code.
using System.Collections.Generic;

namespace Galsanor.Comms.Win
{
    public class Modem
    {
        public string Name { get; }

        public Modem(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ModemManager
    {
        public static ModemManager Instance { get; } = new ModemManager();

        public IEnumerable<Modem> Modems { get; } = new[] { new Modem("Модем-заглушка (localhost)") };
    }
}
