/*
 * Panel view whose only behavior is setting its view name in the constructor.
 */
using UnityEngine;

namespace Briletec {
	public class TopBarHeaderCurrencyPanelView : PanelView {

		public TopBarHeaderCurrencyPanelView() {
			viewName = PanelNameEnum.TopBarHeaderCurrencyPanel.ToString();
		}
	}
}
