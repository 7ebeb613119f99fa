/*
 * Key-value persistence in which a service hands out record blocks, and each block reads and
 * writes typed values under an optional key prefix. The base RecordStorageService and RecordBlock
 * are inert: Get returns the supplied default, Set, Delete and Save do nothing, and HasKey is
 * false, so code written against them runs without storage. CreatePlayerPrefsService returns the
 * subclass whose blocks map these calls onto UnityEngine.PlayerPrefs. Enum and serializer-based
 * Get/Set funnel into the primitive overloads, so a subclass only overrides those and HasKey. Save
 * makes writes durable, and Dispose calls it.
 */
using System;

namespace Avabel
{
  public class RecordStorageService
  {
    public RecordStorageService()
    {
    }

    /// <summary>
    /// The concrete type is a protected nested class, so callers only ever hold it as
    /// RecordStorageService.
    /// </summary>
    public static RecordStorageService CreatePlayerPrefsService() => new RecordStorageService.PlayerPrefsService();

    /// <summary>
    /// A null key gives a block with no prefix, so its keys are used exactly as written.
    /// </summary>
    public virtual RecordStorageService.RecordBlock GetRecordBlock() => this.GetRecordBlock(null);

    public virtual RecordStorageService.RecordBlock GetRecordBlock(string key) => new RecordStorageService.RecordBlock(key);

    protected class PlayerPrefsService : RecordStorageService
    {
      public PlayerPrefsService() : base()
      {
      }      

      /// <summary>
      /// The parameterless GetRecordBlock in the base reaches this override through the virtual
      /// call.
      /// </summary>
      public override RecordStorageService.RecordBlock GetRecordBlock(string key) => new RecordStorageService.PlayerPrefsService.PlayerPrefsRecordBlock(key);

      public class PlayerPrefsRecordBlock : RecordStorageService.RecordBlock
      {
        public PlayerPrefsRecordBlock(string key) : base(key)
        {
        }

        /// <summary>
        /// Clears every PlayerPrefs entry, not only the keys under this block's prefix.
        /// </summary>
        public override void DeleteAll() => UnityEngine.PlayerPrefs.DeleteAll();

        /// <summary>
        /// Delete and HasKey add the block prefix to the key, the same as Get and Set.
        /// </summary>
        public override void Delete(string key) => UnityEngine.PlayerPrefs.DeleteKey(this.ToFullKey(key));

        public override void Save() => UnityEngine.PlayerPrefs.Save();

        public override bool HasKey(string key) => UnityEngine.PlayerPrefs.HasKey(this.ToFullKey(key));

        /// <summary>
        /// bool, long and double are stored as strings via ToString and parsed back with Convert,
        /// so these getters check HasKey first and return the default when the key is absent;
        /// Set(k, true) stores "True" and Get(k, false) then returns true.
        /// </summary>
        public override bool Get(string key, bool defaultValue) => !this.HasKey(key) ? defaultValue : Convert.ToBoolean(UnityEngine.PlayerPrefs.GetString(this.ToFullKey(key)));

        public override void Set(string key, bool value) => UnityEngine.PlayerPrefs.SetString(this.ToFullKey(key), value.ToString());

        /// <summary>
        /// byte and short are stored as PlayerPrefs ints; in an unchecked context the cast back
        /// keeps only the low bits, so a stored 300 read as a byte gives 44.
        /// </summary>
        public override byte Get(string key, byte defaultValue) => (byte) UnityEngine.PlayerPrefs.GetInt(this.ToFullKey(key), (int) defaultValue);

        public override void Set(string key, byte value) => UnityEngine.PlayerPrefs.SetInt(this.ToFullKey(key), (int) value);

        public override short Get(string key, short defaultValue) => (short) UnityEngine.PlayerPrefs.GetInt(this.ToFullKey(key), (int) defaultValue);

        public override void Set(string key, short value) => UnityEngine.PlayerPrefs.SetInt(this.ToFullKey(key), (int) value);

        public override int Get(string key, int defaultValue) => UnityEngine.PlayerPrefs.GetInt(this.ToFullKey(key), defaultValue);

        public override void Set(string key, int value) => UnityEngine.PlayerPrefs.SetInt(this.ToFullKey(key), value);

        public override long Get(string key, long defaultValue) => !this.HasKey(key) ? defaultValue : Convert.ToInt64(UnityEngine.PlayerPrefs.GetString(this.ToFullKey(key)));

        public override void Set(string key, long value) => UnityEngine.PlayerPrefs.SetString(this.ToFullKey(key), value.ToString());

        public override float Get(string key, float defaultValue) => UnityEngine.PlayerPrefs.GetFloat(this.ToFullKey(key), defaultValue);

        public override void Set(string key, float value) => UnityEngine.PlayerPrefs.SetFloat(this.ToFullKey(key), value);

        public override double Get(string key, double defaultValue) => !this.HasKey(key) ? defaultValue : Convert.ToDouble(UnityEngine.PlayerPrefs.GetString(this.ToFullKey(key)));

        public override void Set(string key, double value) => UnityEngine.PlayerPrefs.SetString(this.ToFullKey(key), value.ToString());

        public override string Get(string key, string defaultValue) => UnityEngine.PlayerPrefs.GetString(this.ToFullKey(key), defaultValue);

        public override void Set(string key, string value) => UnityEngine.PlayerPrefs.SetString(this.ToFullKey(key), value);

        /// <summary>
        /// Child blocks join the parent prefix and key with a hyphen, then ToFullKey adds their own
        /// keys with an underscore: parent "a", child "b", key "c" gives "a-b_c". A null parentKey
        /// gives "-b", since string.Join treats null as empty.
        /// </summary>
        protected override RecordStorageService.RecordBlock GetRecordBlock(string key) => new RecordStorageService.PlayerPrefsService.PlayerPrefsRecordBlock(string.Join("-", this.parentKey, key));
      }
    }

    public class RecordBlock : IDisposable
    {
      public RecordBlock(string key) => this.parentKey = key;

      public string parentKey { get; protected set; }

      public string ToFullKey(string key) => string.IsNullOrEmpty(this.parentKey) ? key : string.Join("_", this.parentKey, key);

      public virtual void DeleteAll()
      {
      }

      public virtual void Delete(string key)
      {
      }

      public virtual void Save()
      {
      }

      /// <summary>
      /// Because this returns false, the HasKey-guarded Get overloads always return their defaults
      /// on a base block.
      /// </summary>
      public virtual bool HasKey(string key) => false;

      /// <summary>
      /// These shortcuts pass zero, false or an empty string as the default, so a missing key looks
      /// the same as a stored zero.
      /// </summary>
      public virtual bool GetBool(string key) => this.Get(key, false);

      public virtual byte GetByte(string key) => this.Get(key, (byte) 0);

      public virtual short GetShort(string key) => this.Get(key, (short) 0);

      public virtual int GetInt(string key) => this.Get(key, 0);

      public virtual long GetLong(string key) => this.Get(key, 0L);

      public virtual float GetFloat(string key) => this.Get(key, 0.0f);

      public virtual double GetDouble(string key) => this.Get(key, 0.0);

      public virtual string GetString(string key) => this.Get(key, string.Empty);

      /// <summary>
      /// With no key stored, default(T) is returned and the deserializer is not called.
      /// </summary>
      public virtual T GetValue<T>(string key, Func<string, T> deserializer) => this.Get<T>(key, deserializer, default (T));

      public virtual T GetValue<T>(string key, Func<int, T> deserializer) => this.Get<T>(key, deserializer, default (T));

      public virtual bool Get(string key, bool defaultValue) => defaultValue;

      public virtual void Set(string key, bool value)
      {
      }

      public virtual byte Get(string key, byte defaultValue) => defaultValue;

      public virtual void Set(string key, byte value)
      {
      }

      public virtual short Get(string key, short defaultValue) => defaultValue;

      public virtual void Set(string key, short value)
      {
      }

      public virtual int Get(string key, int defaultValue) => defaultValue;

      public virtual void Set(string key, int value)
      {
      }

      public virtual long Get(string key, long defaultValue) => defaultValue;

      public virtual void Set(string key, long value)
      {
      }

      public virtual float Get(string key, float defaultValue) => defaultValue;

      public virtual void Set(string key, float value)
      {
      }

      public virtual double Get(string key, double defaultValue) => defaultValue;

      public virtual void Set(string key, double value)
      {
      }

      public virtual string Get(string key, string defaultValue) => defaultValue;

      public virtual void Set(string key, string value)
      {
      }

      /// <summary>
      /// HasKey checks the key with the prefix, the same key the value is read with.
      /// </summary>
      public virtual T Get<T>(string key, Enum defaultValue) => (T) Enum.ToObject(typeof (T), this.HasKey(key) ? this.Get(key, Convert.ToInt32((object) defaultValue)) : Convert.ToInt32((object) defaultValue));

      /// <summary>
      /// Enums are stored as their int value; Convert.ToInt32 throws OverflowException if the
      /// underlying value is outside the int range, and the matching Get&lt;T&gt; turns the int
      /// back with Enum.ToObject.
      /// </summary>
      public virtual void Set(string key, Enum value) => this.Set(key, Convert.ToInt32((object) value));

      /// <summary>
      /// Pairs with the string Set&lt;T&gt;, so the stored form is whatever the serializer
      /// produced.
      /// </summary>
      public virtual T Get<T>(string key, Func<string, T> deserializer, T defaultValue) => !this.HasKey(key) ? defaultValue : deserializer(this.Get(key, string.Empty));

      public virtual void Set<T>(string key, T value, Func<T, string> serializer) => this.Set(key, serializer(value));

      public virtual T Get<T>(string key, Func<int, T> deserializer, T defaultValue) => !this.HasKey(key) ? defaultValue : deserializer(this.Get(key, 0));

      public virtual void Set<T>(string key, T value, Func<T, int> serializer) => this.Set(key, serializer(value));
      
      /// <summary>
      /// The base version joins with ToFullKey's underscore, whereas the PlayerPrefs override uses
      /// a hyphen.
      /// </summary>
      protected virtual RecordStorageService.RecordBlock GetRecordBlock(string key) => new RecordStorageService.RecordBlock(this.ToFullKey(key));

      public virtual void Dispose() => this.Save();
    }
  }
}
