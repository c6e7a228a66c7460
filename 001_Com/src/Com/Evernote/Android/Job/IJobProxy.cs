using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Evernote.Android.Job {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobProxy']"
	[Register ("com/evernote/android/job/JobProxy", "", "Com.Evernote.Android.Job.IJobProxyInvoker")]
	public partial interface IJobProxy : IJavaObject, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobProxy']/method[@name='cancel' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("cancel", "(I)V", "GetCancel_IHandler:Com.Evernote.Android.Job.IJobProxyInvoker, Com.Evernote.Android.Job")]
		void Cancel (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobProxy']/method[@name='isPlatformJobScheduled' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[Register ("isPlatformJobScheduled", "(Lcom/evernote/android/job/JobRequest;)Z", "GetIsPlatformJobScheduled_Lcom_evernote_android_job_JobRequest_Handler:Com.Evernote.Android.Job.IJobProxyInvoker, Com.Evernote.Android.Job")]
		bool IsPlatformJobScheduled (global::Com.Evernote.Android.Job.JobRequest p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobProxy']/method[@name='plantOneOff' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[Register ("plantOneOff", "(Lcom/evernote/android/job/JobRequest;)V", "GetPlantOneOff_Lcom_evernote_android_job_JobRequest_Handler:Com.Evernote.Android.Job.IJobProxyInvoker, Com.Evernote.Android.Job")]
		void PlantOneOff (global::Com.Evernote.Android.Job.JobRequest p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobProxy']/method[@name='plantPeriodic' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[Register ("plantPeriodic", "(Lcom/evernote/android/job/JobRequest;)V", "GetPlantPeriodic_Lcom_evernote_android_job_JobRequest_Handler:Com.Evernote.Android.Job.IJobProxyInvoker, Com.Evernote.Android.Job")]
		void PlantPeriodic (global::Com.Evernote.Android.Job.JobRequest p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evernote.android.job']/interface[@name='JobProxy']/method[@name='plantPeriodicFlexSupport' and count(parameter)=1 and parameter[1][@type='com.evernote.android.job.JobRequest']]"
		[Register ("plantPeriodicFlexSupport", "(Lcom/evernote/android/job/JobRequest;)V", "GetPlantPeriodicFlexSupport_Lcom_evernote_android_job_JobRequest_Handler:Com.Evernote.Android.Job.IJobProxyInvoker, Com.Evernote.Android.Job")]
		void PlantPeriodicFlexSupport (global::Com.Evernote.Android.Job.JobRequest p0);

	}
}
