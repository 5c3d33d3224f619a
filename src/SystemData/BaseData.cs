/*
 * Tracks unsaved edits and drives versioned saving and loading for data built from property
 * chunks. A PropertyChunk raises its own isChanged flag once SetupDefaultDelegate has hooked the
 * OnSet events of its properties. BaseData scans the chunks a subclass lists to answer
 * IsAnyDataChanged, and it clears their flags after a successful Save. Saving streams a MetaHeader
 * followed by the chunks. Loading returns an action that captures the header, then one setter per
 * chunk chosen by the header's version. A failed Load puts the chunk objects held before loading
 * back through those setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SystemData
{
    [Serializable]
    public abstract class PropertyChunk
    {
        public abstract IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator();

        public PropertyChunk()
        {
            isChanged = false;
        }

        /// <summary>
        /// Raised only by writes made after SetupDefaultDelegate has run, and cleared by
        /// ResolvedChanges.
        /// </summary>
        public bool isChanged { get; private set; }

        public void ResolvedChanges()
        {
            isChanged = false;
        }

        /// <summary>
        /// Writes are only tracked after this runs, because the constructor hooks nothing. Calling
        /// it twice subscribes the handler twice, which still only sets the same flag.
        /// </summary>
        public void SetupDefaultDelegate()
        {
            foreach (var templateT in GetPropertyEnumrator())
            {
                var prop = templateT as NotificatableProperty<object>;
                prop.OnSet += OnPropertyWrite;
            }
        }

        private void OnPropertyWrite()
        {
            isChanged = true;
        }
    }

    public abstract class BaseData : SecureSaveData
    {
        private System.Random layoutSeed = new System.Random();

        /// <summary>
        /// 変更点が存在するかどうか
        /// </summary>
        public bool IsAnyDataChanged()
        {
            foreach (var templateT in GetChunkDataEntityEnumrator(DataFormatVersion))
            {
                if (templateT.isChanged)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 排他的にデータの変更を解消
        /// </summary>
        public void ResolvedDataChange()
        {
            foreach (var templateT in GetChunkDataEntityEnumrator(DataFormatVersion))
            {
                if (templateT.isChanged)
                {
                    templateT.ResolvedChanges();
                }
            }
        }

        /// <summary>
        /// ファイルにセーブする
        /// </summary>
        /// <returns>セーブに失敗した場合はfalse</returns>
        public sealed override bool Save()
        {
            // Flags are cleared only after the base save succeeds, so a failed save leaves
            // IsAnyDataChanged true.
            if (!base.Save())
                return false;

            ResolvedDataChange();
            return true;
        }

        /// <summary>
        /// ファイルからロードする
        /// </summary>
        /// <returns>ロードに失敗した場合はfalse</returns>
        public sealed override bool Load()
        {

            /* セーブデータ失敗の際には初期テンプレートに戻す */
            List<PropertyChunk> entities = new List<PropertyChunk>();
            // Snapshot the current chunk objects before base.Load, so a failed load can hand these
            // same instances back to the setters.
            foreach (var templateT in GetChunkDataEntityEnumrator(DataFormatVersion))
                entities.Add(templateT);

            if (!base.Load())
            {
                // Setters are chosen for DataFormatVersion and paired with the snapshot by
                // position, taking entities from the front one at a time.
                foreach (var action in GetChunkDataSetterEnumrator(DataFormatVersion))
                {
                    action(entities[0]);
                    entities.RemoveAt(0);
                }
                entities.Clear();
                return false;
            }

            /* 実際にLoadした場合にはEnumeratorによる書き換えはしない */
            entities.Clear();
            return true;
        }

        public abstract string DataFormatVersion { get; }
        protected abstract bool PostLoadProc(string loaded_version);
        protected abstract IEnumerable<PropertyChunk> GetChunkDataEntityEnumrator(string version);
        protected abstract IEnumerable<Action<object>> GetChunkDataSetterEnumrator(string version);

        [Serializable]
        public class MetaHeader
        {
            public string version;
            public int layoutSeed;
        }
        protected sealed override IEnumerable<object> GetSaveDataEnumrator()
        {
            MetaHeader meta = new MetaHeader();
            meta.version = DataFormatVersion;
            // A fresh random int is written with every save.
            meta.layoutSeed = layoutSeed.Next();
            yield return meta;

            List<PropertyChunk> entities = new List<PropertyChunk>();
            foreach (var templateT in GetChunkDataEntityEnumrator(meta.version))
                entities.Add(templateT);

            foreach (var properties in entities)
            {
                yield return properties;
            }
        }

        protected sealed override IEnumerable<Action<object>> GetLoadDataEnumrator()
        {
            MetaHeader meta = null;
            // meta is filled only when the caller invokes this first action with the header. The
            // code below runs on the next MoveNext, so the header must be applied before
            // advancing, or meta.version is read from null.
            yield return (data) =>
            {
                meta = (data as MetaHeader);
            };

            List<Action<object>> setters = new List<Action<object>>();
            foreach (var setter in GetChunkDataSetterEnumrator(meta.version))
                setters.Add(setter);

            foreach (var setter in setters)
            {
                yield return setter;
            }
        }

        protected sealed override bool PostLoadProc(object meta)
        {
            // Passes only the header's version string on to the subclass hook.
            return PostLoadProc((meta as MetaHeader).version);
        }
    }
}
