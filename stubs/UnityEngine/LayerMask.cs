// Stand-in for UnityEngine's LayerMask, holding the game's layer table (Unity keeps it in the project settings).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Player";
            names[9] = "Enemy";
            names[10] = "Dashing";
            names[11] = "Walls";
        }

        int mask;
        public int value { get => mask; set => mask = value; }

        public static int NameToLayer(string layerName) =>
            layerName == null ? -1 : System.Array.IndexOf(names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        public override string ToString() => mask.ToString();
    }
}
