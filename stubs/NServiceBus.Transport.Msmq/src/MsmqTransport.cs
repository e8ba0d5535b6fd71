// Stands in for NServiceBus.Transport.Msmq's MsmqTransport (MSMQ does not run here): every endpoint that uses it
// gets NServiceBus's own file-based LearningTransport, all in one shared folder, so the MicroFlow WebService (048)
// and the MicroFlow host exchange their messages through that folder.
using System;
using System.Configuration;
using System.IO;
using NServiceBus.Settings;
using NServiceBus.Transport;

namespace NServiceBus
{
    public class MsmqTransport : TransportDefinition
    {
        /// <summary>
        /// appSetting (or, when absent, environment variable) naming the shared queue folder.
        /// </summary>
        public const string StorageDirectorySetting = "MsmqTransport.StorageDirectory";
        public const string StorageDirectoryVariable = "MSMQTRANSPORT_STORAGEDIRECTORY";

        public override bool RequiresConnectionString => false;

        public override string ExampleConnectionStringForErrorMessage => "";

        public static string StorageDirectory
        {
            get
            {
                var path = ConfigurationManager.AppSettings[StorageDirectorySetting];
                if (string.IsNullOrEmpty(path))
                    path = Environment.GetEnvironmentVariable(StorageDirectoryVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Path.GetTempPath(), "torrelio.microflow.queues");
                return path;
            }
        }

        public override TransportInfrastructure Initialize(SettingsHolder settings, string connectionString)
        {
            var path = StorageDirectory;
            Directory.CreateDirectory(path);
            // the keys LearningTransport's StorageDirectory() and NoPayloadSizeRestriction() set (MSMQ takes messages up to 4 MB)
            settings.Set("LearningTransport.StoragePath", path);
            settings.Set("LearningTransport.NoPayloadSizeRestrictionKey", true);
            var infrastructure = new LearningTransport().Initialize(settings, connectionString);
            // LearningTransport takes one message at a time unless told otherwise; MSMQ takes max(2, processors),
            // NServiceBus's own default (PushRuntimeSettings.Default), which its ConcurrencyLimit setting overrides.
            var limitType = typeof(MessageProcessingOptimizationExtensions).GetNestedType("ConcurrencyLimit", System.Reflection.BindingFlags.NonPublic);
            var limit = Activator.CreateInstance(limitType, true);
            limitType.GetProperty("MaxValue").SetValue(limit, PushRuntimeSettings.Default.MaxConcurrency);
            settings.SetDefault(limitType.FullName, limit);
            return infrastructure;
        }
    }
}
