/*
 * Holds shared UI asset names and builds images and sprite atlas data by joining a path prefix, a
 * name and an extension. Each builder registers the relative path with the UI editor loader and
 * fetches the resource by its rooted path. Every builder returns null on a missing name or on any
 * exception, which is logged as a warning.
 */
using UnityEngine;
using CommonUI.Display;
using CommonUI.Cell;
using CommonUI.Cell.Game;
using CommonUI.Editor;
using CommonUI.Loader;

public class MFUICommon
{
	public const string MASK_IMG_NAME = "bg_common_inner_C";
	public const string MASK_IMG_PATH = "/static/";
	public const int MASK_IMG_CLIPSIZE = 20;
	public const string ZSIMG_PATH = "'/static/Icon_diamond.png'";
	public const string JBIMG_PATH = "'/static/Icon_gold.png'";
	public const string RYIMG_PATH = "'/static/Icon_honor.png'";
	public const string ZQIMG_PATH = "'/static/Icon_mount.png'";
	public const string JNIMG_Path = "'/static/Icon_skill.png'";
	public const string JYIMG_Path = "'/static/Icon_exp.png'";
	public const string GXIMG_PATH = "'/static/Icon_guildcontri.png'";
	public const string SPIMG_PATH = "'/static/Icon_piece.png'";

	private const string SUFFIXNAME = ".png";


	public MFUICommon ()
	{

	}

	public static Image CreateImage(string imgName, string imgPath , string suffixName = SUFFIXNAME) {
		if (string.IsNullOrEmpty (imgName)) {
			return null;
		}
		try {
			Image image = null;
			string iconPath = string.Format ("{0}{1}{2}{3}", UIEditor.Instance.GetRoot (), imgPath, imgName, suffixName);
			// remove first character '/' of imgPath
			imgPath = imgPath.Substring(1);
			string targetPath = imgPath + imgName + suffixName;
			AbstractLoader loaderIcon = UIEditor.Instance.AddImage(targetPath);
			image = loaderIcon.GetImage (iconPath);
			// the case when use icon not exit
			if(image == null && imgName != "Icon_default") {
				return CreateImage("Icon_default", "/Icon/");
			}

			return image;
		} catch (System.Exception ex) {
			Debuger.LogWarning (ex);
		}
		return null;
	}
	public static CSpriteMeta CreateCSpriteMeta(string xmlName, string xmlPath,string cpjName){
		if (string.IsNullOrEmpty (xmlName) || string.IsNullOrEmpty (cpjName)) {
			return null;
		}
		try {
			string xmlPathName = string.Format ("{0}{1}{2}{3}", UIEditor.Instance.GetRoot (),  xmlPath,xmlName, ".xml");
			// remove first character '/' of xmlPath
			xmlPath = xmlPath.Substring(1);
			string targetPath = xmlPath + xmlName + ".xml";
			AbstractLoader loaderSubExp = UIEditor.Instance.AddAtlas(targetPath);
			CPJResource cpjResource = loaderSubExp.GetAtlasResource(xmlPathName);
			// A null atlas resource makes this call throw, and the catch turns that into a null
			// result.
			CSpriteMeta lv_meta= cpjResource.GetSpriteMeta(cpjName);
			return lv_meta;
		} catch (System.Exception ex) {
			Debuger.LogWarning (ex);
		}
		return null;
	}
	/// <summary>
	/// Loads the same way as CreateCSpriteMeta but returns the whole atlas resource, for callers
	/// that pick several sprites from it.
	/// </summary>
	public static CPJResource CreateCSpriteMetaAndGetCpjList(string xmlName, string xmlPath ){
		if (string.IsNullOrEmpty (xmlName)) {
			return null;
		}
		try {
			string xmlPathName = string.Format ("{0}{1}{2}{3}", UIEditor.Instance.GetRoot (),  xmlPath,xmlName, ".xml");
			// remove first character '/' of xmlPath
			xmlPath = xmlPath.Substring(1);
			string targetPath = xmlPath + xmlName + ".xml";
			AbstractLoader loaderSubExp = UIEditor.Instance.AddAtlas(targetPath);
			CPJResource cpjResource = loaderSubExp.GetAtlasResource(xmlPathName);	
			return cpjResource;
		} catch (System.Exception ex) {
			Debuger.LogWarning (ex);
		}
		return null;
	}

}
