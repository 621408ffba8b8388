using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start does: Program builds each scene and wires its buttons, and the
/// engine stand-in runs it frame by frame.
/// </summary>
static class Game
{
    static Game()
    {
        Program.Start();
    }

    /// <summary>
    /// Loads the scene; its scripts have had Awake, and Start comes with the next frame.
    /// </summary>
    public static void Load(int index)
    {
        SceneManager.LoadScene(index);
        Frame.Step(0.02f);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f); i++)
        {
            Frame.Step(0.02f);
        }
    }

    public static void Button(string name)
    {
        Program.buttons[name]();
    }

    public static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
        Input.Press(KeyCode.Mouse0);
        Run(0.02f);
        Input.Release(KeyCode.Mouse0);
        Run(0.02f);
    }

    public static GameObject Find(string name)
    {
        return Frame.objects.Find(go => go.name == name);
    }

    public static T Find<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }
}
