using System;
using System.Collections.Generic;


    class ItemUtil
    {
        public static Dictionary<AttrType, int> GetAttrs(string config)
        {
			Dictionary<AttrType, int> attrDic = new Dictionary<AttrType, int>();
			// Each list element is split into fields, and elements with fewer than three fields
			// are skipped. The first field names the attribute and the third holds its value.
			// Dictionary.Add throws if one attribute type appears twice, including two keys that
			// both map to none.
			List<string> attrList = TemplateUtil.ParseErlangList(config);
			for (int i = 0; i < attrList.Count; i++)
			{	
				List<string> list = TemplateUtil.ParseFieldToList(attrList[i]);
				if (list.Count < 3)
					continue;
				attrDic.Add(ItemConst.GetAttrType(list[0]), int.Parse(list[2]));
			}
			return attrDic;
        }

		public static Dictionary<AttrType, int> GetAttrs(List<pb.equip_attr> attrs)
		{
			Dictionary<AttrType, int> attrDic = new Dictionary<AttrType, int>();
			for (int i = 0; i < attrs.Count; i++)
			{
				// The numeric attribute code is cast straight to AttrType. A repeated code makes
				// Add throw.
				attrDic.Add((AttrType)attrs[i].attr, attrs[i].attr_val);
			}
			return attrDic;
		}
		
		public static Dictionary<int, int> GetMaterials(string config)
        {
            Dictionary<int, int> m = new Dictionary<int, int>();
            List<string> l = TemplateUtil.ParseErlangList(config);
			for (int i = 0; i < l.Count; i++)
			{	
				List<string> list = TemplateUtil.ParseFieldToList(l[i]);
				if (list.Count < 2)
					continue;
                // Each entry needs at least two fields: a material ID followed by its count. A
                // repeated ID makes Add throw.
                m.Add(int.Parse(list[0]), int.Parse(list[1]));
			}
            return m;
        }

        public static int BAG_GRID_ROW
        {
            get
            {
                return calculateRow(1); //1 bag,3  smithy
            }
        }

        public static int SMITHY_GRID_ROW
        {
            get
            {
                return calculateRow(3);
            }
        }
		
        /// <summary>
        /// Reads the first element of the bag template's init_cell_info as the row count. If the
        /// template is missing or the list is empty, it returns 20.
        /// </summary>
        private static int calculateRow(int bagType)
        {
            BagTemplate bag = TemplateManager.inst.GetTemplate<BagTemplate>(bagType);
            if (bag != null)
            {
                List<string> ls = TemplateUtil.ParseErlangList(bag.init_cell_info);
                if (ls.Count > 0)
                    return int.Parse(ls[0]);
            }
            return 20;
        }
    }
