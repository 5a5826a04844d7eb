namespace PriveLio.Store
{
	public static class UncleBill
	{
		public static void OpenStore()
		{
			if (Context.UncleBill != null && Context.UncleBill.billingMethod != null)
				Context.UncleBill.billingMethod.OpenStore(null, true);
			else
				PriveLio.Diagnostics.Debugger.Log("[UncleBill] open the store page");
		}
	}
}
