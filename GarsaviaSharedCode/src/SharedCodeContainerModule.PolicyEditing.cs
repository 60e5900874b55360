using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.InternalLibraries.Diffing;
using GarsaviaSharedCode.InternalLibraries.Diffing;

namespace GarsaviaSharedCode
{
	public partial class SharedCodeContainerModule
	{
		#region Register policy editing

		/// <summary>
		/// Register the helpers the console's policy and alert-email editing uses: address syntax, logo
		/// images and the settings diff for the audit log. None keeps state.
		/// </summary>
		private static void RegisterPolicyEditing(ContainerBuilder builder)
		{
			builder.RegisterType<EmailAddressSyntaxValidator>().As<IEmailAddressSyntaxValidator>().SingleInstance();
			builder.RegisterType<ImageQueryProvider>().As<IImageQueryProvider>().SingleInstance();
			builder.RegisterType<ImageResizeProvider>().As<IImageResizeProvider>().SingleInstance();
			builder.RegisterType<JsonDiffer>().As<IJsonDiffer>().SingleInstance();
		}

		#endregion
	}
}
