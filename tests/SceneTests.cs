// The game's classes on the engine stand-in: a scene load, and the data assets sizing saved data.
using System;
using Host;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void LoadingSystemOutlivesTheMenuWhenTheChapterLoads()
    {
        // With no argument the harness opens on the menu, as the MainMenuStatic check shows.
        Harness.Start();
        LoadingSystem loader = UnityEngine.Object.FindObjectOfType<LoadingSystem>();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenuStatic>());

        // Argument 1 loads Chapter_Number_Two; after the load, the same LoadingSystem instance
        // remains and the menu object is gone.
        Harness.Do("call LoadingSystem LoadChapterNumber 1");
        Harness.Do("wait 4");

        Assert.Equal("Chapter_Number_Two", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Same(loader, UnityEngine.Object.FindObjectOfType<LoadingSystem>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<MainMenuStatic>());
    }

    [Fact]
    public void HighScoresAreSizedByTheChapterFile()
    {
        Harness.Start(null);
        // The saved string holds two scores; with two chapters, index 1 returns 30 and index 2
        // throws, so the array's length follows the chapter file.
        PlayerPrefs.SetString("PlayerHighScore", "120;30;");
        Configurables config = Configurables.Instance;

        int chapters = Resources.Load<ChapterProperty>("ChapterProperty").Chapters.Length;
        Assert.Equal(2, chapters);
        Assert.Equal(30, config.GetHighScore(chapters - 1));
        Assert.Throws<IndexOutOfRangeException>(() => config.GetHighScore(chapters));
    }
}
