// Stand-in for the Unity engine, which this machine lacks; it is not the engine. One scene of live
// objects; frames that run Start and coroutines; scene loads handed to the host's loader; PlayerPrefs in
// a file beside the program; one printed line where the player would see or hear a change.
// Only the members that src/, example/ and tests/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // What the host drives: the scene's objects, the loader of a named scene, and the frames.
    public static class Engine
    {
        public static Action<string> Loader;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static List<Routine> routines = new List<Routine>();
        internal static string nextScene;

        private static double time, realtime;
        private static bool loading;

        //lets that much game time pass, in frames of 20 ms, at least one frame
        public static void Wait(float seconds){
            // Frames here are a fixed length of about 20 ms, where Unity's vary: 1 s runs 50
            // frames, and 0 still runs one.
            int frames = Math.Max(1, (int)Math.Round(seconds / 0.02f));
            for(int i = 0; i < frames; i++){
                Frame(seconds / frames);
            }
        }

        private static void Frame(float delta){
            if(nextScene != null){
                string scene = nextScene;
                nextScene = null;
                objects.Clear();
                starting.Clear();
                routines.Clear();
                Console.WriteLine("scene loaded: " + scene);
                loading = true;
                Loader(scene);
                loading = false;
            }
            time += delta * Time.timeScale;
            realtime += delta;
            foreach(MonoBehaviour m in starting.ToArray()){
                starting.Remove(m);
                Call(m, "Start");
            }
            foreach(Routine r in routines.ToArray()){
                if(routines.Contains(r) && (r.real ? realtime : time) >= r.due - 1e-6){
                    Resume(r);
                }
            }
        }

        //what the player sees or hears; nothing while the host builds a scene
        internal static void Show(string line){
            if(!loading){
                Console.WriteLine(line);
            }
        }

        internal static void Call(Component c, string method){
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(m != null){
                m.Invoke(c, null);
            }
        }

        internal static void Start(IEnumerator routine){
            Routine r = new Routine();
            r.routine = routine;
            routines.Add(r);
            Resume(r);
        }

        private static void Resume(Routine r){
            if(!r.routine.MoveNext()){
                routines.Remove(r);
                return;
            }
            // Any yielded value other than a WaitForSeconds, such as a nested IEnumerator, resumes
            // on the next frame here, where Unity would wait for that nested coroutine to finish.
            WaitForSeconds wait = r.routine.Current as WaitForSeconds;
            r.real = wait is WaitForSecondsRealtime;
            r.due = (r.real ? realtime : time) + (wait == null ? 0 : wait.seconds);
        }
    }

    internal class Routine
    {
        public IEnumerator routine;
        public double due;
        public bool real;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y){
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z){
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero{
            get{
                return new Vector3(0, 0, 0);
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b){
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b){
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static implicit operator Vector2(Vector3 v){
            return new Vector2(v.x, v.y);
        }

        public override string ToString(){
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a){
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString(){
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    public class Object
    {
        public string name;

        public static implicit operator bool(Object obj){
            // Destroy here only drops the object from the scene, so a destroyed object still tests
            // true, unlike Unity, where it compares equal to null.
            return obj != null;
        }

        public static T FindObjectOfType<T>() where T : Component{
            return (T)FindObjectOfType(typeof(T));
        }

        public static Component FindObjectOfType(Type type){
            return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }

        //a copy of the component's object, with copies of its components
        public static T Instantiate<T>(T original) where T : Component{
            // Unlike Unity, the copy starts at the origin with a new Transform, and its components
            // are shallow copies whose fields still point at the original's objects and
            // components.
            GameObject copy = new GameObject(original.gameObject.name + "(Clone)");
            foreach(Component c in original.gameObject.components.Where(c => !(c is Transform))){
                copy.Add((Component)c.MemberwiseClone());
            }
            return copy.GetComponent<T>();
        }

        public static void Destroy(Object obj, float t){
            // Only a GameObject may be passed; a Component fails the cast, where Unity would
            // destroy that component.
            Engine.Start(DestroyCo((GameObject)obj, t));
        }

        private static IEnumerator DestroyCo(GameObject obj, float t){
            yield return new WaitForSeconds(t);
            Engine.objects.Remove(obj);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name){
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf{
            get{
                return active;
            }
        }

        public void SetActive(bool value){
            // Hiding here neither stops the object's coroutines nor delays its Start, as Unity
            // does for inactive objects.
            if(active != value){
                Engine.Show(name + (value ? " shown" : " hidden"));
            }
            active = value;
        }

        public T AddComponent<T>() where T : Component{
            return (T)AddComponent(typeof(T));
        }

        //Awake at once, Start before the next frame
        public Component AddComponent(Type type){
            return Add((Component)Activator.CreateInstance(type));
        }

        internal Component Add(Component c){
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour m = c as MonoBehaviour;
            if(m != null){
                // Awake runs even if the object is inactive, where Unity waits until it is
                // activated.
                Engine.Call(m, "Awake");
                Engine.starting.Add(m);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component{
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type){
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public bool CompareTag(string tag){
            return this.tag == tag;
        }

        public static GameObject Find(string name){
            return Engine.objects.FirstOrDefault(o => o.active && o.name == name);
        }

        //calls the named method, public or not, on the object's components
        public void SendMessage(string methodName, object value = null){
            foreach(Component c in components.ToArray()){
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                // A name with no matching method is skipped in silence, where Unity by default
                // logs an error for a message no component receives.
                if(m != null){
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[]{ value });
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform{
            get{
                return gameObject.transform;
            }
        }

        public string tag{
            get{
                return gameObject.tag;
            }
            set{
                gameObject.tag = value;
            }
        }

        public T GetComponent<T>() where T : Component{
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null){
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Transform : Component
    {
        private Vector3 pos;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position{
            get{
                return pos;
            }
            set{
                if(!pos.Equals(value)){
                    Engine.Show(gameObject.name + " moves to " + value);
                }
                pos = value;
            }
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine){
            Engine.Start(routine);
        }

        //stops that very routine
        public void StopCoroutine(IEnumerator routine){
            Engine.routines.RemoveAll(r => r.routine == routine);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds){
            this.seconds = seconds;
        }
    }

    //waits in time that Time.timeScale does not slow
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds){
        }
    }

    public class ParticleSystem : Component
    {
        public void Play(){
            Engine.Show(gameObject.name + " plays");
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play(){
            Engine.Show(gameObject.name + " plays " + clip.name);
        }

        public void PlayOneShot(AudioClip clip){
            Engine.Show(gameObject.name + " plays " + clip.name);
        }
    }

    //no physics runs here: the bodies hold their values
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;

        public void AddForce(Vector2 force){
            // The force is added straight to velocity, with no mass or frame time, unlike Unity's
            // default force mode.
            velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
        }
    }

    public class BoxCollider2D : Component
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;

        public Collision2D(GameObject gameObject){
            this.gameObject = gameObject;
        }
    }

    public class Animator : Component
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value){
            bools[name] = value;
        }

        public bool GetBool(string name){
            bool value;
            bools.TryGetValue(name, out value);
            return value;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message){
            Console.WriteLine(message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate(){
            Engine.Show("the device vibrates");
        }
    }

    //int values, kept in a file beside the program so that they last between runs
    public static class PlayerPrefs
    {
        private static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values{
            get{
                if(values == null){
                    values = File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0){
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value){
            Values[key] = value;
            // Every change is written to the file at once, where Unity keeps changes in memory
            // until PlayerPrefs.Save or the application quits.
            Save();
        }

        public static void DeleteAll(){
            Values.Clear();
            Save();
        }

        private static void Save(){
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string value = string.Empty;

        public string text{
            get{
                return value;
            }
            set{
                if(this.value != value){
                    Engine.Show(gameObject.name + ": " + value);
                }
                this.value = value;
            }
        }
    }

    public class Image : Component
    {
        private Color value = new Color(1, 1, 1, 1);

        public Color color{
            get{
                return value;
            }
            set{
                if(!this.value.Equals(value)){
                    Engine.Show(gameObject.name + " color " + value);
                }
                this.value = value;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        //every object goes at the end of the frame, and the host's loader builds the named scene
        public static void LoadScene(string sceneName){
            Engine.nextScene = sceneName;
        }
    }
}
