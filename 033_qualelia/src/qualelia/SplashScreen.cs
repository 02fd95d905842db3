/*
 * Wraps SplashForm: it shows the form on construction and forwards status text and owner, and Hide
 * both closes and disposes the form.
 */
using System.Windows.Forms;

namespace qualelia
{
	internal class SplashScreen
	{
		SplashForm _splash;

		public SplashScreen()
		{
			_splash = new SplashForm();
			_splash.Show();
		}

		public void Hide()
		{
			_splash.Close();
			_splash.Dispose();
		}

		public string Text
		{
			set
			{
				_splash.Status = value;
			}
		}

		public Form Window
		{
			get
			{
				return _splash;
			}
		}
		
		public void SetOwner(Form form)
		{
			if (_splash != null)
				_splash.Owner = form;
		}
	}
}
