using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Versioning;
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute ("Trimming", "IL2057", Justification = "https://github.com/xamarin/xamarin-android/issues/6418")]
		static Type? Lookup (string[] mappings, string javaType)
		{
			// Each mapping entry is "javaName:managedName"; a null result means the Java name has
			// no managed type in this table, and the caller gets null.
			var type = TypeManager.LookupTypeMapping (mappings, javaType);
			if (type == null) {
				return null;
			}
			return Type.GetType (type);
		}


				static string[]? package_com_evernote_android_job_mappings;

		/// <summary>
		/// Resolve a Java type into a .NET type for the package com/evernote/android/job
		/// </summary>
		/// <remarks>
		/// Resolve a Java type into a .NET type, supporting both Managed Callable Wrappers
		/// (MCW types) and Android Callable Wrappers (ACW types).
		/// </remarks>
		/// <param name='klass'><para>The JNI class name to resolve the type for</para></param>
		/// <returns><para>The .NET type that maps to the JNI class name <paramref name="klass" />.</para></returns>
		static Type? lookup_com_evernote_android_job_package (string klass)
		{
			// The table is built on first lookup only; two threads racing here each build an
			// identical array, so the last write wins harmlessly.
			if (package_com_evernote_android_job_mappings == null) {
				package_com_evernote_android_job_mappings = new string [] {
					"com/evernote/android/job/JobCreator$AddJobCreatorReceiver:Com.Evernote.Android.Job.IJobCreator/AddJobCreatorReceiver",
					"com/evernote/android/job/JobProxy$Common:Com.Evernote.Android.Job.IJobProxy/Common",
				};
			}
			var type = Lookup (package_com_evernote_android_job_mappings, klass);
			return type;
		}


		/// <summary>
		/// Registers one lookup function per Java package prefix; the package and converter arrays
		/// pair up by index, so both must grow together.
		/// </summary>
		public static void RegisterPackages()
		{
			global::Java.Interop.TypeManager.RegisterPackages (
					new string[] {
						"com/evernote/android/job",
					},
					new Converter<string, Type?> [] {
						lookup_com_evernote_android_job_package,
					}
			);
		}
	}
}
