using UnityEngine;
using UnityEngine.UI;
using CalmeZo.Main.Mutual.Cursor;
using CalmeZo.Models;

namespace CalmeZo.Scenes.Main {
	/// <summary>
	/// Shows SourceInfo items one page at a time across the child cells; the page size is the child
	/// cell count.
	/// </summary>
	public class DataPager : MonoBehaviour {
		public SKUIButton PreviewButton;
		public SKUIButton NextButton;

		/// <summary>
		/// Gets the cells.
		/// </summary>
		/// <value>The cells.</value>
		private DataPagerCell[] _cells;
		private DataPagerCell[] cells {
			get {
				if(_cells == null){
					_cells = GetComponentsInChildren<DataPagerCell>();
					// The page size comes from the number of child cells found.
					pageSize = cells.Length;
				}
				return _cells;
			}
		}
		
		/// <summary>
		/// Sets the cell aspect ratio.
		/// </summary>
		/// <param name="aspectRatio">Aspect ratio.</param>
		public void SetCellAspectRatio (float aspectRatio) {
			foreach (DataPagerCell cell in cells) {
				cell.SetAspectRatio (aspectRatio);
			}
		}
		
		private int pageSize;
		private int currentPage;
		private int totalPage;
		private int totalItem;
		private SourceInfo[] datas;
		private OnCellSetTagSprite onCellSetTagSprite;
		public delegate Sprite OnCellSetTagSprite(SourceInfo info);
		
		/// <summary>
		/// Reset data and show cells.
		/// </summary>
		/// <param name="datas">Source infos.</param>
		public void Show (SourceInfo[] datas, OnCellSetTagSprite onCellSetTagSprite) {
			this.datas = datas;
			this.onCellSetTagSprite = onCellSetTagSprite;
			currentPage = 0;
			totalItem = datas.Length;
			pageSize = cells.Length;
			// Ceiling division. Example: 7 items and 3 cells give 2 + 1 = 3 pages; 0 items give 0
			// pages, and 0 cells divide by zero.
			totalPage = totalItem/pageSize + (totalItem%pageSize == 0 ? 0 : 1);
			FillCell (0);
		}
		
		/// <summary>
		/// Fills the cell. 
		/// </summary>
		/// <param name="pageIndex">Page index.</param>
		private void FillCell (int pageIndex) {
			PreviewButton.SetEable (pageIndex != 0);
			NextButton.SetEable (pageIndex < totalPage - 1);
			
			// Example: page 2 with page size 3 and 7 items gives last min(9, 7) = 7, filling one
			// cell and hiding two.
			int last = (pageIndex + 1) * pageSize;
			last = last > totalItem ? totalItem : last;
			int index = 0;
			for (int i = pageIndex * pageSize; i < last; i++) {
				SourceInfo info = datas[i];
				DataPagerCell cell = cells[index];
				cell.TagObject = info;
				cell.Show(info.Firgure, onCellSetTagSprite == null ? null : onCellSetTagSprite(info));
				index++;
			}
			for (; index < pageSize; index++) {
				cells[index].Hide();
			}
			
			currentPage = pageIndex;
		}
		
		/// <summary>
		/// The on cell selected hanlder.
		/// </summary>
		public delegate void OnCellSelectedHandler (SourceInfo info);
		
		/// <summary>
		/// Cell selected event.
		/// </summary>
		public event OnCellSelectedHandler OnCellSelected;
		
		/// <summary>
		/// Preview page.
		/// Attribute name is as the same as its GameObject.
		/// </summary>
		public void OnPreviewClick () {
			// The button states from FillCell are the only bounds on paging.
			FillCell (currentPage - 1);
		}
		
		/// <summary>
		/// Next page.
		/// Attribute name is as the same as its GameObject.
		/// </summary>
		public void OnNextClick () {
			FillCell (currentPage + 1);
		}
		
		/// <summary>
		/// Raises the cell selected event for the clicked cell.
		/// Attribute name is as the same as its GameObject.
		/// </summary>
		/// <param name="index">Index.</param>
		public void OnCellClick (int index) {
			Debug.Log (index);
			if(OnCellSelected != null){
				// Cells are indexed in the same order FillCell filled them.
				OnCellSelected((SourceInfo)cells[index].TagObject);
			}
		}
	}
}
