/*
 * Loads the shared editor templates and message factory for the process and exposes them through
 * static properties, which stay null until LoadTemplates runs. The zone factory is set on every
 * call, but the message factory and templates are created only once, so a later call with another
 * dir keeps the first templates.
 */
using System;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using CommonLang.IO;
using CommonLang.Protocol;
using HerosCommon.Plugins;

public class BattleTemplate
{
    private static EditorTemplates _Templates;
    public static EditorTemplates Templates
    {
        get { return _Templates; }
    }
    private static MessageFactoryGenerator _MessageFactory;
    public static MessageFactoryGenerator MessageFactory
    {
        get { return _MessageFactory; }
    }

    public static void LoadTemplates(string dir)
    {
        TemplateManager.setFactory(new HerosZoneFactory());
        if (_MessageFactory == null)
        {
            _MessageFactory = new MessageFactoryGenerator();
            _MessageFactory.RegistAssembly(AppDomain.CurrentDomain.GetAssemblies());

            _MessageFactory.GetHashCode();
        }

		if(_Templates == null)
		{
			_Templates = new EditorTemplates(dir, MessageFactory, false);
			_Templates.LoadAllTemplates();
		}
    }
}
