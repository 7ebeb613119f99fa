/*
 * Holds the session's operations and finish callback and hands itself to the window builder, so
 * operations must be set before CreateItemExchangeWindow; each call makes a new director and
 * builder.
 */
using System;

namespace ItemExchange
{
	public class UIFactory
	{
		private Operations m_operations = null;
		private Action m_finished;

		public UIFactory(Action finished)
		{
			this.m_finished = finished;
		}

		public Operations operations
		{
			get { return this.m_operations; }
			set { this.m_operations = value; }
		}

		public Action finished
		{
			get { return this.m_finished; }
			set { this.m_finished = value; }
		}

		public ItemExchangeWindow CreateItemExchangeWindow()
		{
			ItemExchangeWindowDirector director = new ItemExchangeWindowDirector();
			return director.Create(new ItemExchangeWindowBuilder(
				this));
		}
	}
}
