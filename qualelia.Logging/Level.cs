namespace qualelia.Logging
{
    /// <summary>
    /// Severity of a logged event. A logger writes the events whose ID is at least its own level's ID:
    /// All lets everything through, Debug is the lowest severity and Exception the highest.
    /// </summary>
    public sealed class Level
    {
        public static readonly Level All = new Level(0, "ALL");
        public static readonly Level Debug = new Level(1, "DEBUG");
        public static readonly Level Info = new Level(2, "INFO");
        public static readonly Level Warning = new Level(3, "WARNING");
        public static readonly Level Exception = new Level(4, "EXCEPTION");

        private Level(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
