/*
 * Entry point: runs the Windows Forms message loop with Global.Step1 as its main form.
 */
using System;
using System.Windows.Forms;
namespace CodeGenerator
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(Global.Step1);
		}
	}
}
