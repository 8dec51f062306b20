/*
 * Maps paragraph classes to icon positions. A shared ImageList is built on first access and holds
 * five icons. ImageIndex and Class convert between a class and its position in that list, so the
 * FileNames array and both switch statements must keep the same order.
 */
using System;
using System.Windows.Forms;
using Application = ValteNex.Windows.Forms.Application;

namespace ValteNex.Apps.MindMapEditor.Controls {
	using ValteNex.MindMapDocuments;
	using ValteNex.Windows.Forms;

	public class ItemParagraphClassImage {
		static ImageList images;

		public static ImageList ImageList {
			get {
				if (images == null) {
					images = new ImageList();
					images.BaseDir = Application.IconsPath;
						images.FileNames =
							new string[]{"iconText16x16.gif","iconCode16x16.gif","idea16x16.gif","question16x16.gif","warning16x16.gif"};
				}

				return images;
			}
		}

		public static int ImageIndex(ItemParagraphClass c) {
			switch(c) {
				case ItemParagraphClass.Text:				return 0;
				case ItemParagraphClass.Code:				return 1;
				case ItemParagraphClass.Hint:	return 2;
				case ItemParagraphClass.Question:				return 3;
				case ItemParagraphClass.Warning:	return 4;
			}

			// Any ItemParagraphClass value other than the five listed ends up here.
			throw new System.Exception("unknown type");
		}

		public static ItemParagraphClass Class(int i) {
			switch(i) {
				case 0:	return ItemParagraphClass.Text;
				case 1:	return ItemParagraphClass.Code;
				case 2:	return ItemParagraphClass.Hint;
				case 3:	return ItemParagraphClass.Question;
				case 4:	return ItemParagraphClass.Warning;

			}

			// Any index outside 0 to 4, including negative numbers, throws.
			throw new System.Exception("No Such Index: "+i);
		}
	}
}
