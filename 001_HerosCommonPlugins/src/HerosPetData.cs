/*
 * Holds a pet's level and its owner unit's ID as a cloneable message that writes and reads itself
 * as two signed 32-bit integers.
 */
using System;

using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Property;

namespace HerosCommon.Plugins
{
    [MessageType( 655369 )]
    public class HerosPetData : ICloneable, IExternalizable
    {
		[DescAttribute("宠物等级", "宠物")]
		public int PetLevel;//宠物等级
		[DescAttribute("主人单位ID", "宠物")]
		public int MasterObjectID;//主人的ID
		
		public object Clone()
		{
			HerosPetData ret = new HerosPetData();
			ret.PetLevel = this.PetLevel;
			ret.MasterObjectID = this.MasterObjectID;
			return ret;
		}
		/// <summary>
		/// ReadExternal reads in this same order, level then owner ID, so changing one side alone
		/// misaligns the stream.
		/// </summary>
		public void WriteExternal( IOutputStream output )
		{
			output.PutS32(PetLevel);
			output.PutS32(MasterObjectID);
		}
		public void ReadExternal( IInputStream input )
		{
			PetLevel = input.GetS32();
			MasterObjectID = input.GetS32();
		}
    }
}
