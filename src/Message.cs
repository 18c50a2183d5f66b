/*
 * Builds, on each call, a fresh list of fourteen paving styles, each with a horizontal and a
 * vertical list of cutting options, where a cutting pairs a count with a display name fetched
 * through Language.GetText. The twelve names are fetched once at the top and then shared by
 * reference among every Cutting that uses them, so the text follows whatever language is active
 * when the method runs. Styles differ only in which counts each direction offers. Nothing is
 * cached, so each caller gets its own newly built list and objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Message {
	public static List<PavingStyle> PavingStyleInfo() {
		// The keys passed to Language.GetText are fixed strings, and the count paired with each
		// name is set separately in the Cutting initialisers below, so changing a key here changes
		// only the shown text, never a count.
		string yiShang = Language.GetText ("cut0");
		string erShang = Language.GetText ("cut2");
		string sanShang = Language.GetText ("cut3");
		string siShang = Language.GetText ("cut4");
		string wuShang = Language.GetText ("cut5");
		string liuShang = Language.GetText ("cut6");
		string qiShang = Language.GetText ("cut7");
		string baShang = Language.GetText ("cut8");
		string shiShang = Language.GetText ("cut10");
		string shiLiuShang = Language.GetText ("cut16");
		string ershiShang = Language.GetText("cut20");
		string ershiWuShang = Language.GetText("cut25");
		// Styles are appended in id order, so for every entry the id equals its index in the
		// returned list: paving_1 has id 0 at index 0, and paving_14 has id 13 at index 13.
		List<PavingStyle> list = new List<PavingStyle>();
		#region 地砖数据
		// paving_1 is the only style with a 25 option, and both of its directions offer the same
		// seven counts: 1, 2, 4, 6, 10, 16 and 25.
		PavingStyle paving_1 = new PavingStyle();
		// name holds a fixed identifier string that is not passed through Language.GetText, unlike
		// the cutting names.
		paving_1.id = 0;paving_1.name = "paving_qiding";
		// Within every list in this method the counts rise strictly from first to last, so the
		// first entry always holds the smallest count and the last the largest.
		paving_1.horCuttings = new List<Cutting>()
		{
			new Cutting (){id = 0, count = 1, name = yiShang},
			new Cutting (){id = 1, count = 2, name = erShang},
			new Cutting (){id = 2, count = 4, name = siShang},
			new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 10, name = shiShang},
			new Cutting (){id = 5, count = 16, name = shiLiuShang},
			new Cutting (){id = 6, count = 25, name =ershiWuShang}
		};
		// The vertical options repeat the horizontal ones entry for entry, so a choice made in
		// either direction draws on the same counts.
		paving_1.verCuttings = new List<Cutting>()//垂直
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 10, name = shiShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang},
			new Cutting (){id = 6, count = 25, name =ershiWuShang}
		};
		list.Add(paving_1);

		// paving_2 through paving_7 (ids 1 to 6) all use the same six counts in both directions:
		// 1, 2, 4, 6, 8 and 16. Compared with paving_1, they add 8 and drop 10 and 25.
		PavingStyle paving_2 = new PavingStyle();//第2种地砖没有25公分
		paving_2.id = 1;paving_2.name = "paving_goudingI55";
		// Each style builds its own Cutting objects even where the values match another style, so
		// editing one style's list leaves the others unchanged.
		paving_2.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang},
		};
		paving_2.verCuttings = new List<Cutting>()//垂直
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		list.Add(paving_2);
        
        // paving_3 has the same counts and names as paving_2; only its id and name differ.
        PavingStyle paving_3 = new PavingStyle();//第3种地砖没有25公分 
        paving_3.id = 2; paving_3.name = "paving_goudingI28";
		paving_3.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang},
		};
		paving_3.verCuttings = new List<Cutting>()//垂直
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		list.Add(paving_3);

		// paving_4 uses the same six-count set as paving_2, with its own id and name.
		PavingStyle paving_4 = new PavingStyle();//第4种地砖没有25公分
		paving_4.id = 3; paving_4.name = "paving_goudingI37";
		paving_4.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		paving_4.verCuttings = new List<Cutting>()//垂直
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		list.Add(paving_4);

		// paving_5 uses the same six-count set, and its horizontal and vertical lists match entry
		// for entry.
		PavingStyle paving_5 = new PavingStyle();//第5种地砖没有25公分
		paving_5.id = 4; paving_5.name = "paving_goudingII55";
		paving_5.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		paving_5.verCuttings = new List<Cutting>()//垂直
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		list.Add(paving_5);

		// paving_6 repeats the six-count set 1, 2, 4, 6, 8, 16 in both directions.
		PavingStyle paving_6 = new PavingStyle();//第6种地砖没有25公分
		paving_6.id = 5; paving_6.name = "paving_goudingII28";
		paving_6.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		paving_6.verCuttings = new List<Cutting>()//垂直
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		list.Add(paving_6);

		// paving_7 is the last style in the run of six that share the same counts, ending at id 6.
		PavingStyle paving_7 = new PavingStyle();//第7种地砖没有25公分
		paving_7.id = 6; paving_7.name = "paving_goudingII37";
		paving_7.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		paving_7.verCuttings = new List<Cutting>()//垂直
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		list.Add(paving_7);
		
		// paving_8 offers the six-count set horizontally but only a single count-1 option
		// vertically, so a caller choosing in the vertical direction has exactly one choice here.
		PavingStyle paving_8 = new PavingStyle();//第8种地砖没有10公分 1切
		paving_8.id = 7; paving_8.name = "paving_cuokaiI";
		paving_8.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		// This list has just one entry, so any lookup by position other than index 0 falls outside
		// it.
		paving_8.verCuttings = new List<Cutting>()//垂直
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
		};
		list.Add(paving_8);
        
        // paving_9 swaps the arrangement of paving_8: it has one count-1 option horizontally and
        // the full six-count set vertically.
        PavingStyle paving_9 = new PavingStyle();//第9种地砖没有10公分 1切
		paving_9.id = 8; paving_9.name = "paving_cuokaiII";
		paving_9.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
		};
		paving_9.verCuttings = new List<Cutting>()//垂直
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
            new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		list.Add(paving_9);
        
        // paving_10 offers 1, 2, 4, 6, 8 and 10 horizontally and a separate run from 2 to 7
        // vertically, so its two directions share only the counts 2, 4 and 6.
        PavingStyle paving_10 = new PavingStyle();//第10种地砖没有20公分 4切
		paving_10.id = 9; paving_10.name = "paving_fangxing";
		paving_10.horCuttings = new List<Cutting>()
		{
			new Cutting (){id = 1, count = 1, name = yiShang},
			new Cutting (){id = 1, count = 2, name = erShang},
			new Cutting (){id = 2, count = 4, name = siShang},
			new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 8, name = baShang},
            new Cutting (){id = 5, count = 10, name = shiShang}
		};
		// Besides the lists of paving_13, this vertical list is the only one with no count of 1.
		// It is also the only place that uses wuShang and qiShang.
		paving_10.verCuttings = new List<Cutting>()//垂直
		{
			new Cutting (){id = 1, count = 2, name = erShang},
			new Cutting (){id = 2, count = 3, name = sanShang},
			new Cutting (){id = 3, count = 4, name =siShang},
			new Cutting (){id = 4, count = 5, name = wuShang},
            new Cutting (){id = 5, count = 6, name = liuShang},
            new Cutting (){id = 5, count = 7, name = qiShang}
		};
		list.Add(paving_10);

		// paving_11 goes back to the six-count set 1, 2, 4, 6, 8, 16 in both directions.
		PavingStyle paving_11 = new PavingStyle();//第11种地砖没有10公分 2切
		paving_11.id = 10;paving_11.name = "paving_tixingI";
		paving_11.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 8, name = baShang},
			new Cutting (){id = 5, count = 16, name =shiLiuShang}
		};
		paving_11.verCuttings = new List<Cutting>()//垂直
		{
			new Cutting (){id = 0, count = 1, name = yiShang},
			new Cutting (){id = 1, count = 2, name = erShang},
			new Cutting (){id = 2, count = 4, name = siShang},
			new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 8, name = baShang},
			new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		list.Add(paving_11);

		// paving_12 has the same counts in both directions as paving_11, and only its id and name
		// string differ.
		PavingStyle paving_12 = new PavingStyle();//第12种地砖没有15公分 2切
		paving_12.id = 11;paving_12.name = "paving_tixingII";
		paving_12.horCuttings = new List<Cutting>()
		{
            new Cutting (){id = 0, count = 1, name = yiShang},
            new Cutting (){id = 1, count = 2, name = erShang},
            new Cutting (){id = 2, count = 4, name = siShang},
            new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 8, name = baShang},
			new Cutting (){id = 5, count = 16, name =shiLiuShang}
		};
		paving_12.verCuttings = new List<Cutting>()//垂直
		{
			new Cutting (){id = 0, count = 1, name = yiShang},
			new Cutting (){id = 1, count = 2, name = erShang},
			new Cutting (){id = 2, count = 4, name = siShang},
			new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 8, name = baShang},
			new Cutting (){id = 5, count = 16, name = shiLiuShang}
		};
		list.Add(paving_12);

		// paving_13 uses 2, 3, 6, 10, 16 and 20 in both directions. It has no count-1 option and
		// is the only style with a 20 option (ershiShang).
		PavingStyle paving_13 = new PavingStyle();//第13种地砖没有15公分 4切
		paving_13.id = 12; paving_13.name = "paving_tixingII";
		paving_13.horCuttings = new List<Cutting>()
		{
			new Cutting (){id = 1, count = 2, name = erShang},
			new Cutting (){id = 2, count = 3, name = sanShang},
			new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 10, name = shiShang},
			new Cutting (){id = 5, count = 16, name =shiLiuShang},
			new Cutting (){id = 6, count = 20, name = ershiShang}
		};
		paving_13.verCuttings = new List<Cutting>()//垂直
		{
			new Cutting (){id = 1, count = 2, name = erShang},
			new Cutting (){id = 2, count = 3, name = sanShang},
			new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 10, name = shiShang},
			new Cutting (){id = 5, count = 16, name = shiLiuShang},
			new Cutting (){id = 6, count = 20, name = ershiShang},
		};
		list.Add(paving_13);

		// paving_14 has the shortest lists that are the same in both directions: five counts, 1,
		// 2, 3, 6 and 10.
		PavingStyle paving_14 = new PavingStyle();//第14种地砖没有15公分 2切
		paving_14.id = 13;paving_14.name = "paving_tixingII";
		paving_14.horCuttings = new List<Cutting>()
		{
			new Cutting (){id = 0, count = 1, name = yiShang},
			new Cutting (){id = 1, count = 2, name = erShang},
			new Cutting (){id = 2, count = 3, name = sanShang},
			new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 10, name = shiShang}
		};
		paving_14.verCuttings = new List<Cutting>()//垂直
		{
			new Cutting (){id = 0, count = 1, name = yiShang},
			new Cutting (){id = 1, count = 2, name = erShang},
			new Cutting (){id = 2, count = 3, name = sanShang},
			new Cutting (){id = 3, count = 6, name =liuShang},
			new Cutting (){id = 4, count = 10, name = shiShang}
		};
		list.Add(paving_14);
		#endregion
		// Nothing is stored before returning, so a second call repeats all twelve Language.GetText
		// lookups and rebuilds every object.
		return list;
	}
}
