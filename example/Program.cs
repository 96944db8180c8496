// The host's part, which the Unity engine and its scene files do in the game: builds the scene (the
// same objects for every scene name, since scenes and art are not written), runs frames, and hands
// typed lines to the scripts. "Component Method [arg]" calls that method of the scene's component of
// that type, the argument being a number, a text, or the named object (its Transform or Text, or a
// Collision2D with it); "wait seconds" lets that much game time pass.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    private static Type[] scripts = {
        typeof(GameController), typeof(GameDataController), typeof(AudioController), typeof(LoadingScreen),
        typeof(AdmobController), typeof(LeaderboardController), typeof(ShopManager), typeof(InappPurchaseController)
    };

    private static string[] hidden = {
        "pauseMenu", "gameOverMenu", "winGameMenu", "continueMenu", "buttonsWin", "star1", "star2", "star3", "loadingPanel"
    };

    public static void Main(string[] args){
        Start(args.Length > 0 ? args[0] : "level1");
        string line;
        while((line = Console.ReadLine()) != null){
            Run(line);
        }
    }

    //loads the scene and runs its first frame
    public static void Start(string scene){
        Engine.Loader = Build;
        SceneManager.LoadScene(scene);
        Engine.Wait(0);
    }

    //one typed line, then the end of its frame
    public static void Run(string line){
        string[] words = line.Split(new[]{ ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        try{
            if(words.Length > 1 && words[0] == "wait"){
                Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
            }else if(words.Length > 1){
                Component script = UnityEngine.Object.FindObjectOfType(Type.GetType(words[0], true));
                ParameterInfo[] parameters = script.GetType().GetMethod(words[1], BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetParameters();
                script.SendMessage(words[1], parameters.Length == 0 ? null : Argument(parameters[0].ParameterType, words[2]));
            }
        }catch(Exception e){
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        Engine.Wait(0);
    }

    private static object Argument(Type type, string word){
        if(type == typeof(Collision2D)){
            return new Collision2D(GameObject.Find(word));
        }
        if(typeof(Component).IsAssignableFrom(type)){
            return GameObject.Find(word).GetComponent(type);
        }
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    //every script on its own object, its fields wired to objects named after them
    private static void Build(string scene){
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.AddComponent<PlayerController>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        new GameObject("currentCheckpoint").transform.position = new Vector3(20, 2, 0);

        foreach(Type type in scripts){
            Component script = new GameObject(type.Name).AddComponent(type);
            foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)){
                if(field.FieldType == typeof(GameObject)){
                    field.SetValue(script, Named(field.Name));
                }else if(typeof(Component).IsAssignableFrom(field.FieldType)){
                    GameObject obj = Named(field.Name);
                    field.SetValue(script, obj.GetComponent(field.FieldType) ?? obj.AddComponent(field.FieldType));
                }else if(field.FieldType == typeof(AudioClip)){
                    field.SetValue(script, Clip(field.Name));
                }
            }
        }
        GameObject.Find("GameController").AddComponent<BoxCollider2D>();
        GameObject.Find("buttonContinue").AddComponent<Image>();

        AudioController audio = UnityEngine.Object.FindObjectOfType<AudioController>();
        audio.music = new AudioClip[14];
        for(int i = 0; i < audio.music.Length; i++){
            audio.music[i] = Clip("music" + i);
        }
        ShopManager shop = UnityEngine.Object.FindObjectOfType<ShopManager>();
        shop.txtPrice = new Text[6];
        for(int i = 0; i < shop.txtPrice.Length; i++){
            shop.txtPrice[i] = new GameObject("txtPrice" + i).AddComponent<Text>();
        }

        foreach(string name in hidden){
            GameObject.Find(name).SetActive(false);
        }
    }

    private static GameObject Named(string name){
        return GameObject.Find(name) ?? new GameObject(name);
    }

    //blank placeholder: the game's sounds are not here
    private static AudioClip Clip(string name){
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }
}
