using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from cleared PlayerPrefs and a billing client that the shop has not started, builds
// its scene with the example's loader, types lines as a player would and reads what the game prints.
public abstract class Session
{
    private StringWriter output = new StringWriter();

    protected Session(){
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        foreach(Type type in new[]{ typeof(InappPurchaseController), typeof(AndroidInAppPurchaseManager) }){
            foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic)){
                field.SetValue(null, field.FieldType == typeof(bool) ? (object)false : null);
            }
        }
        Console.SetOut(output);
    }

    //what the scene's start printed
    protected string Start(string scene = "level1"){
        Program.Start(scene);
        return Printed();
    }

    //what the typed lines printed
    protected string Play(params string[] lines){
        foreach(string line in lines){
            Program.Run(line);
        }
        return Printed();
    }

    private string Printed(){
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    protected static int Count(string printed, string part){
        return printed.Split('\n').Count(line => line.Contains(part));
    }

    protected static T Find<T>() where T : Component{
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
