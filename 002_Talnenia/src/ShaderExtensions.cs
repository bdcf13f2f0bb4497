/*
 * Builds a Material from shader source text read from a file in the Shaders/IphoneShader folder
 * under Application.dataPath.
 */
using UnityEngine;
using System.IO;

static public class ShaderExtensions
{
    static public Material GetMaterial(string shadername)
    {
        string path = Application.dataPath+"/Shaders/IphoneShader/" + shadername + ".shader";
        string shader = File.ReadAllText(path);

        Material mat = new Material(shader);

        return mat;
    }
}
