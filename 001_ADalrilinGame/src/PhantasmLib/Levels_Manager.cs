namespace PhantasmLib
{
    public class Levels_Manager
    {
        public int currentLevel;
        string name = "Terrain_1";
        public Levels_Manager() { }
        public void setLevelbyName(string levelName) { name = levelName; currentLevel = int.Parse(levelName.Substring(levelName.LastIndexOf('_') + 1)) - 1; }
        public void loadModels() { }
        public string getName() { return name; }
        public string getScriptRootPath() { return "\\" + name; }
        public void update(float elapsed) { }
        public void draw(float elapsed, string technique) { }
    }
}
