// The scene list of the build: one builder per scene name, as Unity's build settings hold them.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public static void RegisterAll()
        {
            SceneManager.RegisterScene("Main_Menu", MenuScene.Build);
            foreach (Chapter chapter in Resources.Load<ChapterProperty>(ChapterProperty.ResourcePath).Chapters)
            {
                SceneManager.RegisterScene(chapter.SceneName, ChapterScene.Build);
            }
        }

        /// <summary>Loads a scene and runs frames until it is the active one and started.</summary>
        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            for (int i = 0; i < 10 && SceneManager.GetActiveScene().name != scene; i++) EngineLoop.Step();
            EngineLoop.Step();
        }
    }
}
