/*
 * Tests Backyard messaging and notifications through small fakes. RecordingSender stores what it
 * is asked to publish or send, StringOnlySender adds a filter that accepts only strings, and
 * SendersModule registers both as IMessageSender so the container's sender can fan out to them.
 * Further facts cover message filters, consumer registration and validation, and the in-memory
 * failed-message queue. They also cover the ValidateObject and ValidateCollection attributes, how
 * ModulesConfigurationException lists their results, the no-op email and SMS publishers, results
 * and schedules, and options validated when the host starts.
 */
using System.ComponentModel.DataAnnotations;
using Backyard.Configuration;
using Backyard.DependencyInjection;
using Backyard.Extentions.OptionBuilder;
using Backyard.Extentions.Validation;
using Backyard.Messaging;
using Backyard.Messaging.Filters;
using Backyard.Modules;
using Backyard.Notifications;
using Backyard.Notifications.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Xunit;

namespace Tests.Backyard;

public class OrderPlaced
{
    public int Number { get; set; }
}

/// <summary>
/// Both methods append the message to one list and ignore the service name and token, so a test can
/// see what reached this sender.
/// </summary>
public class RecordingSender : IMessageSender
{
    public List<object> Sent { get; } = [];

    public Task PublishEventAsync<TEvent>(TEvent evt, CancellationToken token = default) where TEvent : class, new()
    {
        Sent.Add(evt);
        return Task.CompletedTask;
    }

    public Task SendCommandAsync<TCommand>(TCommand command, string serviceName, CancellationToken token = default)
        where TCommand : class, new()
    {
        Sent.Add(command);
        return Task.CompletedTask;
    }
}

public class StringOnlySender : RecordingSender, IMessageFilter
{
    /// <summary>
    /// This sender accepts only what a TypeMessageFilter for string accepts, so an OrderPlaced
    /// never passes it.
    /// </summary>
    public bool Filter(object obj) => new TypeMessageFilter(typeof(string)).Filter(obj);
}

public class OrderConsumer : IMessageConsumer<OrderPlaced>
{
    public Task ConsumeAsync(OrderPlaced message, CancellationToken token) => Task.CompletedTask;
}

public class SendersModule : IModule
{
    /// <summary>
    /// The concrete senders are singletons, and each IMessageSender registration resolves to that
    /// same instance. A test can therefore read Sent from the concrete type and see what was
    /// forwarded through the interface.
    /// </summary>
    public void ConfigureDependencies(IServiceCollection dependencies) =>
        dependencies.AddSingleton<RecordingSender>().AddSingleton<StringOnlySender>()
            .AddSingleton<IMessageSender>(x => x.GetRequiredService<RecordingSender>())
            .AddSingleton<IMessageSender>(x => x.GetRequiredService<StringOnlySender>());
}

public class Address
{
    [Required]
    public string? City { get; set; }
}

public class Customer
{
    /// <summary>
    /// {0} in the message is filled with the member name, giving "Адрес Home неверен" when Home
    /// fails.
    /// </summary>
    [ValidateObject(ErrorMessage = "Адрес {0} неверен")]
    public Address Home { get; set; } = new();

    [ValidateCollection]
    public List<Address> Others { get; set; } = [];
}

public class LimitSettings
{
    public int Limit { get; set; }
}

public class MessagingAndNotificationsTests
{
    [Fact]
    public async Task Sender_proxy_fans_out_to_senders_whose_filters_accept_the_message()
    {
        var services = new ServiceCollection();
        services.AddBackyard<SendersModule>();
        await using var provider = services.BuildServiceProvider();

        // The resolved IMessageSender forwards the event to each registered sender whose filter
        // lets it through. RecordingSender has no filter and gets it, while StringOnlySender
        // rejects it.
        await provider.GetRequiredService<IMessageSender>().PublishEventAsync(new OrderPlaced { Number = 7 });

        Assert.IsType<OrderPlaced>(Assert.Single(provider.GetRequiredService<RecordingSender>().Sent));
        Assert.Empty(provider.GetRequiredService<StringOnlySender>().Sent);
    }

    [Fact]
    public async Task Sender_proxy_fails_without_senders()
    {
        var services = new ServiceCollection();
        services.AddBackyard<BaseModule>();
        await using var provider = services.BuildServiceProvider();

        // BaseModule registers no senders, so sending fails with InvalidOperationException.
        await Assert.ThrowsAsync<InvalidOperationException>(() =>
            provider.GetRequiredService<IMessageSender>().SendCommandAsync(new OrderPlaced(), "billing"));
    }

    [Fact]
    public void Namespace_and_assembly_filters_match_whole_names()
    {
        // OrderPlaced lives in Tests.Backyard. The filter accepts that namespace and its parent
        // Tests, but not "Tests.Back", which is only a text prefix and not a whole segment.
        Assert.True(new NamespaceMessageFilter("Tests").Filter(new OrderPlaced()));
        Assert.True(new NamespaceMessageFilter("Tests.Backyard").Filter(new OrderPlaced()));
        Assert.False(new NamespaceMessageFilter("Tests.Back").Filter(new OrderPlaced()));
        // The assembly filter compares the message type's assembly name, which is expected to be
        // Tests and not Backyard.
        Assert.True(new AssemblyNameMessageFilter("Tests").Filter(new OrderPlaced()));
        Assert.False(new AssemblyNameMessageFilter("Backyard").Filter(new OrderPlaced()));
    }

    [Fact]
    public void Consumers_are_registered_once_and_validated()
    {
        // RegisterConsumer returns the service collection and records the consumer type in
        // MessagingConfiguration, which is read back here through IOptions.
        var services = new ServiceCollection().RegisterConsumer(typeof(OrderConsumer));
        using var provider = services.BuildServiceProvider();
        var configuration = provider.GetRequiredService<IOptions<MessagingConfiguration>>().Value;

        Assert.Equal([typeof(OrderConsumer)], services.EnumerateRegisteredConsumers());
        Assert.Empty(configuration.Validate(new ValidationContext(configuration)));
        // A consumer that is already registered is refused with ArgumentException.
        Assert.Throws<ArgumentException>(() => configuration.RegisterConsumer(typeof(OrderConsumer)));
        // OrderPlaced does not implement a consumer interface, so adding it straight to
        // ConsumerTypes yields exactly one validation error.
        configuration.ConsumerTypes.Add(typeof(OrderPlaced));
        Assert.Contains("не реализует", Assert.Single(configuration.Validate(new ValidationContext(configuration))).ErrorMessage);
    }

    [Fact]
    public async Task Failed_message_queue_is_first_in_first_out()
    {
        // Messages come out in the order they went in, and an empty queue gives null rather than
        // throwing.
        var queue = new InMemoryFailedMessageQueue();
        await queue.Enqueue(new FailedMessage { ServiceName = "a" });
        await queue.Enqueue(new FailedMessage { ServiceName = "b" });

        Assert.Equal(2, queue.Count);
        Assert.Equal("a", (await queue.Dequeue())!.ServiceName);
        Assert.Equal("b", (await queue.Dequeue())!.ServiceName);
        Assert.Null(await queue.Dequeue());
    }

    [Fact]
    public void Validation_attributes_build_a_tree_that_the_configuration_exception_lists()
    {
        // Home has no City, and Others holds a valid address, a null entry and an address without
        // City, so with validateAllProperties set to true both members fail.
        var customer = new Customer { Others = [new Address { City = "Omsk" }, null!, new Address()] };
        var results = new List<ValidationResult>();

        Assert.False(Validator.TryValidateObject(customer, new ValidationContext(customer), results, true));

        // Results come per member in declaration order, each a composite that carries the nested
        // failures of its object or items.
        var home = Assert.IsType<CompositeValidationResult>(results[0]);
        Assert.Equal("Адрес Home неверен", home.ErrorMessage);
        Assert.Equal(["Home"], home.MemberNames);
        var others = Assert.IsType<CompositeValidationResult>(results[1]);
        // Only index 2 is reported, so the null entry at index 1 is skipped, and the message names
        // the failing item by its index.
        Assert.Equal("Валидация Others[2] провалена!", Assert.Single(others.Results).ErrorMessage);
        // The exception message lists each configuration type and, under it, the nested results
        // indented by tabs, with the member name in parentheses after the text.
        var message = new ModulesConfigurationException("Ошибка", new Dictionary<Type, List<ValidationResult>> { [typeof(Customer)] = results }).Message;
        Assert.Contains("- Конфигурация Customer:", message);
        Assert.Contains("\t\t\tThe City field is required. (City)", message);
    }

    [Fact]
    public void Validation_attributes_pass_null_and_the_collection_one_rejects_non_collections()
    {
        var attribute = new ValidateCollectionAttribute();

        // Both attributes accept a null value, and ValidateCollection rejects a value that is not
        // a collection, such as 5.
        Assert.Null(attribute.GetValidationResult(null, new ValidationContext(new object())));
        Assert.Contains("коллекциями", attribute.GetValidationResult(5, new ValidationContext(new object()))!.ErrorMessage);
        Assert.Null(new ValidateObjectAttribute().GetValidationResult(null, new ValidationContext(new object())));
    }

    [Fact]
    public async Task No_op_publishers_complete_without_sending()
    {
        var email = new RecordingLogger<NoOpEmailPublisher>();
        var sms = new RecordingLogger<NoOpSmsPublisher>();

        // The no-op publishers send nothing, report success and log one entry each; the email
        // entry names the recipient.
        Assert.True((await new NoOpEmailPublisher(email).SendMessageAsync(new EmailMessage { Body = "b", Subject = "s", To = "to@x" })).IsSuccess);
        await new NoOpSmsPublisher(sms).SendSmsAsync("+7900", "text", SmsSchedule.Moscow);

        Assert.Contains("to@x", Assert.Single(email.Entries).Message);
        Assert.Single(sms.Entries);
    }

    [Fact]
    public void Results_schedules_and_notification_builder()
    {
        // An error result keeps its value and message and is faulted, while Success needs no
        // value.
        var failed = Result<SentMessageInfo>.Error(SentMessageInfo.Failed("a@x", "нет ящика"), "ошибка");
        Assert.True(failed.IsFaulted);
        Assert.Equal("ошибка", failed.ErrorMessage);
        Assert.True(Result<SentMessageInfo>.Success().IsSuccess);
        // SentMessageInfo compares by value: two successes for the same address are equal, while a
        // success and a failure are not.
        Assert.Equal(SentMessageInfo.Success("a@x"), SentMessageInfo.Success("a@x"));
        Assert.NotEqual(SentMessageInfo.Success("a@x"), SentMessageInfo.Failed("a@x", "e"));
        // GetForUtcOffset builds a schedule for a whole-hour offset. The named schedules carry
        // fixed offsets: Ekaterinburg is +5 with a window starting at 07:00, and Moscow is +3.
        Assert.Equal(TimeSpan.FromHours(3), SmsSchedule.GetForUtcOffset(3).UtcOffset);
        Assert.Equal(TimeSpan.FromHours(7), SmsSchedule.Ekaterinburg.Begin);
        Assert.Equal(TimeSpan.FromHours(5), SmsSchedule.Ekaterinburg.UtcOffset);
        Assert.Equal(TimeSpan.FromHours(3), SmsSchedule.Moscow.UtcOffset);

        var services = new ServiceCollection();
        IServiceCollection? seen = null;
        // The builder passed to the callback exposes the very collection being configured, and a
        // null callback is refused.
        services.ConfigureNotifications(b => seen = b.Services);
        Assert.Same(services, seen);
        Assert.Throws<ArgumentNullException>(() => services.ConfigureNotifications(null!));
    }

    [Fact]
    public async Task Options_marked_for_backyard_start_are_validated_when_the_host_starts()
    {
        using var host = Host.CreateDefaultBuilder()
            .ConfigureServices(s => s.AddOptions<LimitSettings>().Validate(x => x.Limit > 0, "Limit").ValidateOnBackyardStart())
            .Build();

        var error = await Assert.ThrowsAsync<OptionsValidationException>(() => host.StartAsync());
        Assert.Contains("Limit", error.Message);
    }
}
