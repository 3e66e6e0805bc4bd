using System.Collections.Generic;

namespace LastLine.Core
{
    /// <summary>
    /// Coordinates the layout data speaks in.
    /// </summary>
    public sealed class Point
    {
        public double x;
        public double y;
    }

    /// <summary>
    /// Newtonsoft.Json binds these lowercase fields by name, so renaming one changes the JSON key
    /// it reads. A key absent from the JSON leaves 0 or null.
    /// </summary>
    public sealed class LayoutDef
    {
        public WorldSize world;
        public WallDef wall;
        public Point hall;
        public Dictionary<string, Point> nodes;
        public double[] turretSlots;
        public SpawnDef spawn;
    }

    public sealed class WorldSize
    {
        public double width;
        public double height;
    }

    /// <summary>Wall band.</summary>
    public sealed class WallDef
    {
        public double y;
        public double thickness;
        public double left;
        public double right;
        public double top;
    }

    /// <summary>
    /// Where spawned enemies appear. x is a flat band [minX, maxX] for
    /// each spawn, except a boss, which uses the single spot bossX.
    /// </summary>
    public sealed class SpawnDef
    {
        public double y;
        public double minX;
        public double maxX;
        public double bossX;
    }
}
