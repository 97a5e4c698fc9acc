// Stand-in for the Unity player: loads the game scene and plays it frame by frame from typed
// touch input, printing one line of state after each command.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    const string Help = "commands: down X Y | move X Y | up | run N | nav X Z (player NavigateTo) | goto I X Z (enemy I SetDestination) | quit";

    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameSceneFile.Load(args.FirstOrDefault() ?? "fixed");
        Console.WriteLine($"joystick centre {GameSceneFile.Stick}, radius {GameSceneFile.StickRadius}; attack button {GameSceneFile.AttackButton}; skill button {GameSceneFile.SkillButton}; screen 1920x1080");
        Console.WriteLine(Help);
        Engine.Step();
        var enemies = Enemies();
        for (int i = 0; i < enemies.Length; i++)
        {
            int index = i;
            enemies[i].GetComponent<DetectionSystem>().OnDetectionStageChanged += stage => Console.WriteLine($"frame {Engine.Frame}: enemy {index} detection {stage}");
        }
        Console.WriteLine(State());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            float F(int i) => float.Parse(w[i]);
            try
            {
                switch (w[0])
                {
                    case "down": Engine.SetPointer(new Vector2(F(1), F(2)), true); Engine.Step(); break;
                    case "move": Engine.SetPointer(new Vector2(F(1), F(2)), Engine.PointerPressed); Engine.Step(); break;
                    case "up": Engine.SetPointer(Engine.PointerPosition, false); Engine.Step(); break;
                    case "run": Engine.Step(int.Parse(w[1])); break;
                    case "nav": GameObject.Find("Player").GetComponent<PlayerController>().NavigateTo(new Vector3(F(1), 0, F(2))); Engine.Step(); break;
                    case "goto": Enemies()[int.Parse(w[1])].GetComponent<Movement_Ground>().SetDestination(new Vector3(F(2), 0, F(3))); Engine.Step(); break;
                    case "quit":
                        Engine.Quit();
                        Console.WriteLine("quit: managers cleared");
                        return;
                    default: Console.WriteLine(Help); continue;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
            {
                Console.WriteLine(Help);
                continue;
            }
            Console.WriteLine(State());
        }
        Engine.Quit();
    }

    public static GameObject[] Enemies() =>
        Engine.Live().Where(g => g.activeInHierarchy && g.GetComponent<EnemyController>() != null).ToArray();

    static string State()
    {
        var player = GameObject.Find("Player");
        var animator = player.GetComponent<Animator>();
        var stick = Manager.Input.JoyStick;
        string enemies = string.Join(" ", Enemies().Select((e, i) =>
            $"{i}:{e.transform.position}:{e.GetComponent<DetectionSystem>().DStage}"));
        Vector3 f = player.transform.forward;
        return $"frame {Engine.Frame} player {player.transform.position} facing {Math.Round((Math.Atan2(f.x, f.z) * 180 / Math.PI + 360) % 360)} " +
            $"speed {player.GetComponent<Rigidbody>().linearVelocity.magnitude:F2} stick ({stick?.Horizontal:F2}, {stick?.Vertical:F2}) " +
            $"anim speed={animator.GetFloat("speed"):F2} atk_speed={animator.GetFloat("atk_speed")} attack={animator.GetBool("attack")} run={animator.GetBool("run")} " +
            $"enemies {enemies}";
    }
}
