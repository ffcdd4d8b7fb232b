// Plays the Unity engine's part: builds the scene, reads one command a line, runs its frames and prints the state.
using System;
using System.Linq;
using UnityEngine;

// Three integer arguments give platform, screen width and height; otherwise defaults of 0, 800 and
// 480 apply, and a non-integer argument makes int.Parse throw.
var a = args.Length == 3 ? args.Select(int.Parse).ToArray() : new[] { 0, 800, 480 };
Application.platform = a[0];
Screen.width = a[1];
Screen.height = a[2];
var truck = new GameObject("truck") { tag = "Truck" };
var follow = new GameObject("camera").AddComponent<SmoothFollowOld>();
follow.SetTarget(truck.transform);
string line;
while ((line = Console.ReadLine()) != null)
{
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0)
        continue;
    // Every word after the command is parsed as a float, so a non-number throws, and a command
    // given too few numbers fails when n is indexed.
    var n = w.Skip(1).Select(float.Parse).ToArray();
    var frames = 1;
    // Input is reset on every line, so a held mouse lasts only for its own command; a wait after a
    // drag therefore reports a release on its first frame.
    Input.mouseHeld = false;
    Input.touches = new Touch[0];
    switch (w[0])
    {
        case "press":
        case "drag":
        case "release":
            var phase = w[0] == "press" ? TouchPhase.Began : w[0] == "drag" ? TouchPhase.Moved : TouchPhase.Ended;
            Input.mousePosition = new Vector3(n[0], n[1], 0);
            Input.mouseHeld = phase != TouchPhase.Ended;
            // The mouse position is always set, but a touch is added only on a mobile platform.
            if (Application.isMobilePlatform)
                Input.touches = new[] { new Touch { position = new Vector2(n[0], n[1]), phase = phase } };
            break;
        case "wait":
            frames = (int)n[0];
            break;
        case "truck":
            truck.transform.position = new Vector3(n[0], 0, n[1]);
            truck.transform.eulerAngles = new Vector3(0, n[2], 0);
            break;
        case "smoke":
            var smoke = new GameObject("smoke");
            new GameObject("smoke-child").transform.parent = smoke.transform;
            var destructor = smoke.AddComponent<TimedObjectDestructor>();
            destructor.timeOut = n[0];
            // Only exactly 1 turns detaching on.
            destructor.detachChildren = n[1] == 1;
            break;
    }
    for (var i = 0; i < frames; i++)
        Engine.Frame(1 / 60f);
    var c = follow.transform;
    // Prints the command, clock, camera position and yaw, then the names of every object still in
    // the scene.
    Console.WriteLine($"{line} | t={Time.time:0.00} camera=({c.position.x:0.00}, {c.position.y:0.00}, {c.position.z:0.00}) yaw={c.eulerAngles.y:0.0} live={string.Join(",", Engine.scene.Select(g => g.name))}");
}
