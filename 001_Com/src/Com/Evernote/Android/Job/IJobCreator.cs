using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobCreator']"
	[Register ("com/evernote/android/job/JobCreator", "", "Com.Evernote.Android.Job.IJobCreatorInvoker")]
	public partial interface IJobCreator : IJavaObject, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobCreator']/method[@name='create' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("create", "(Ljava/lang/String;)Lcom/evernote/android/job/Job;", "GetCreate_Ljava_lang_String_Handler:Com.Evernote.Android.Job.IJobCreatorInvoker, Com.Evernote.Android.Job")]
		global::Com.Evernote.Android.Job.Job? Create (string? p0);

	}
}
