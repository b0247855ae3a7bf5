/*
 * Resolves Java class names in two measurement packages to managed types. RegisterPackages gives
 * TypeManager each package prefix with its own converter. On first use, a converter builds its
 * table of "java/name:Managed.Name" entries, then passes that table and the class name to Lookup.
 * Lookup asks TypeManager for the managed name and returns null when none matches.
 */
using System;
using Android.Runtime;

namespace Java.Interop {

	internal class __TypeRegistrations {

		private static string [] package_com_google_android_gms_measurement_mappings;

		static Converter<string, Type> lookup_com_google_android_gms_measurement_package = (klass) => {
			// The table is built only on the first call and reused after that.
			if (package_com_google_android_gms_measurement_mappings == null) {
				package_com_google_android_gms_measurement_mappings = new string [] {
					"com/google/android/gms/measurement/AppMeasurementContentProvider:Android.Gms.Measurement.AppMeasurementContentProvider",
					"com/google/android/gms/measurement/AppMeasurementReceiver:Android.Gms.Measurement.AppMeasurementReceiver",
					"com/google/android/gms/measurement/AppMeasurementService:Android.Gms.Measurement.AppMeasurementService",
				};
			}
			return Lookup (package_com_google_android_gms_measurement_mappings, klass);
		};
		private static string [] package_com_google_android_gms_measurement_internal_mappings;

		static Converter<string, Type> lookup_com_google_android_gms_measurement_internal_package = (klass) => {
			if (package_com_google_android_gms_measurement_internal_mappings == null) {
				package_com_google_android_gms_measurement_internal_mappings = new string [] {
					"com/google/android/gms/measurement/internal/AppMetadata:Android.Gms.Measurement.Internal.AppMetadata",
					"com/google/android/gms/measurement/internal/EventParams:Android.Gms.Measurement.Internal.EventParams",
					"com/google/android/gms/measurement/internal/EventParcel:Android.Gms.Measurement.Internal.EventParcel",
					"com/google/android/gms/measurement/internal/UserAttributeParcel:Android.Gms.Measurement.Internal.UserAttributeParcel",
				};
			}
			return Lookup (package_com_google_android_gms_measurement_internal_mappings, klass);
		};

		public static void RegisterPackages ()
		{
			// The two arrays are paired by position, so reordering one without the other links a
			// package to the wrong table.
			TypeManager.RegisterPackages (
					new string [] { "com/google/android/gms/measurement", "com/google/android/gms/measurement/internal" },
					new Converter <string, Type> [] { lookup_com_google_android_gms_measurement_package, lookup_com_google_android_gms_measurement_internal_package });
		}

		private static Type Lookup (string [] mappings, string javaType)
		{
			string r = TypeManager.LookupTypeMapping (mappings, javaType);
			if (r == null)
				return null;
			// A name with no assembly qualifier is looked up only in the calling assembly and the
			// core library, and null is returned if it is not found.
			return Type.GetType (r);
		}
	}
}
