// Runs the game as its host would: builds the scene (arguments name=value set Game's fields), then runs frames of 1/60 s
// on the cabinet buttons scripted on standard input, lines "FROM TO [BUTTON ...]" in seconds ('#' starts a comment).
// Prints the speaker's lines and, once a second, what the screen shows.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

var script = new List<(double from, double to, EKutiButton[] buttons)>();
string line;
while ((line = System.Console.ReadLine()) != null)
{
    string[] words = line.Split('#')[0].Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
    if (words.Length > 0)
        script.Add((double.Parse(words[0], CultureInfo.InvariantCulture), double.Parse(words[1], CultureInfo.InvariantCulture),
            words.Skip(2).Select(System.Enum.Parse<EKutiButton>).ToArray()));
}

Scene.Build(args);

int frames = (int)System.Math.Round(script.Select(s => s.to).DefaultIfEmpty(0).Max() * 60);
for (int i = 1; i <= frames; i++)
{
    double t = i / 60.0;
    KutiInput.SetHeld(script.Where(s => s.from <= t && t < s.to).SelectMany(s => s.buttons));
    Engine.Frame(1 / 60f);
    if (i % 60 == 0)
        System.Console.WriteLine(Status());
}

static string Status()
{
    Vector2 ship = Player.Instance.transform.position;
    IEnumerable<string> enemies = Object.FindObjectsOfType<Enemy>().Select(e => $"({N(e.transform.position.x)},{N(e.transform.position.y)}){e.health}");
    return $"{N(Time.time)} menu={Showing(Menu.Instance.GetComponent<SpriteRenderer>())} msg={Showing(Menu.Instance.transform.GetChild(0).GetComponent<SpriteRenderer>())}"
        + $" round={N(Game.Instance.GetGameTime())} ship=({N(ship.x)},{N(ship.y)}) hp={Player.Instance.health}/{Player.Instance.maxHealth}"
        + $" shots={Object.FindObjectsOfType<Projectile>().Length} scroll={N(Scrolling.Instance.transform.position.y)} enemies={string.Join(" ", enemies)}";
}

static string Showing(SpriteRenderer r) => r.color.a > 0f ? r.sprite.name : "-";

static string N(float v) => v.ToString("F2", CultureInfo.InvariantCulture);
